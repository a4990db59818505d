using Microsoft.OData.Client;

namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A stored view that a dashboard is built from (View OData service entity). Page names the
    /// dashboard that shows it (e.g. "Home", "HomeSider", "Deferment"); rows and their columns point
    /// back to it by Name.
    /// </summary>
    public class View
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string Page { get; set; }

        public int Sequence { get; set; }

        /// <summary>
        /// Filled by IViewService from the rows whose ViewName is Name; never sent.
        /// </summary>
        [IgnoreClientProperty]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICollection<Row> Rows { get; set; } = new List<Row>();
    }
}
