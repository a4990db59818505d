using Microsoft.OData.Client;

namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A row of a stored view (View OData service entity), placed by Sequence.
    /// </summary>
    public class Row
    {
        public long Id { get; set; }

        public string ViewName { get; set; }

        public int Sequence { get; set; }

        /// <summary>
        /// Filled by IViewService from the columns whose RowId is Id; never sent.
        /// </summary>
        [IgnoreClientProperty]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public ICollection<Column> Columns { get; set; } = new List<Column>();
    }
}
