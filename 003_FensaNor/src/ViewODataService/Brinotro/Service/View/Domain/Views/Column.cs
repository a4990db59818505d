using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace ViewODataService.Brinotro.Service.View.Domain.Views
{
    /// <summary>
    /// A column of a stored view's row (View OData service entity). ComponentType says what it
    /// shows ("Chart", "Grid", "DateFilter") and ColumnComponent holds that component's settings as
    /// JSON.
    /// </summary>
    public class Column
    {
        public long Id { get; set; }

        public string ViewName { get; set; }

        public long RowId { get; set; }

        public int Sequence { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        public string ComponentType { get; set; }

        public string ColumnComponent { get; set; }

        [IgnoreClientProperty]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [JsonIgnore]
        public View View { get; set; }

        [IgnoreClientProperty]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [JsonIgnore]
        public Row Row { get; set; }

        [IgnoreClientProperty]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int RowSequence => Row?.Sequence ?? 0;
    }
}
