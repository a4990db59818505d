namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A stored view that a dashboard is built from (View OData service entity).
    /// </summary>
    public class View
    {
        public Guid Id { get; set; }
    }
}
