namespace ViewODataService.Brinotro.Service.View.Domain.Templates
{
    /// <summary>
    /// A column that a user adds to a table's template (View OData service entity).
    /// </summary>
    public class CustomColumn
    {
        public Guid Id { get; set; }

        public string Table { get; set; }
    }
}
