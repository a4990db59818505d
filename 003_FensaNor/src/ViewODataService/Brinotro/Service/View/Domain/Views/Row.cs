namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A row of a stored view (View OData service entity).
    /// </summary>
    public class Row
    {
        public Guid Id { get; set; }
    }
}
