namespace ViewODataService.Brinotro.Service.View.Domain.Charts
{
    /// <summary>
    /// The remark written under one chart point, found by Key (View OData service entity).
    /// </summary>
    public class ChartRemark
    {
        public long Id { get; set; }

        public string Key { get; set; }

        public string Remark { get; set; }
    }
}
