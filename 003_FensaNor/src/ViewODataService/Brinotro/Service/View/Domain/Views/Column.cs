namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A column of a stored view's row (View OData service entity).
    /// </summary>
    public class Column
    {
        public Guid Id { get; set; }
    }
}
