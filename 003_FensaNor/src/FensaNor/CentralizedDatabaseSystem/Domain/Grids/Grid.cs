using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Grids
{
    /// <summary>
    /// The settings of a "Grid" column of a view, kept as JSON in Column.ColumnComponent. Type is a
    /// key of ViewHelper.GetTypeMapping(): the records the grid lists.
    /// </summary>
    public class Grid : ColumnComponent
    {
        public string Type { get; set; }

        public string DateFilterId { get; set; }

        public string WellName { get; set; }

        public string Style { get; set; }

        public bool Split3Months { get; set; }

        public ICollection<GridColumn> GridColumns { get; set; }

        [IgnoreClientProperty]
        [JsonIgnore]
        public Type ActualType => string.IsNullOrEmpty(Type) ? null : System.Type.GetType(ViewHelper.GetTypeMapping()[Type]);
    }
}
