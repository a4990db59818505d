namespace ViewODataService.Brinotro.Service.View.Domain.Templates
{
    /// <summary>
    /// A column that a user adds to a table's template (View OData service entity); its values
    /// live in the Extras of the table's records under PropertyName.
    /// </summary>
    public class CustomColumn
    {
        public long Id { get; set; }

        public string Table { get; set; }

        public string Title { get; set; }

        public string PropertyName { get; set; }

        public string Type { get; set; }
    }
}
