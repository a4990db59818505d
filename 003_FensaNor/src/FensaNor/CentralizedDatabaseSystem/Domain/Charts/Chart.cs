using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Charts
{
    /// <summary>
    /// The settings of a "Chart" column of a view, kept as JSON in Column.ColumnComponent. Type is a
    /// key of ViewHelper.GetTypeMapping(): the records the chart reads.
    /// </summary>
    public class Chart : ColumnComponent
    {
        public string Type { get; set; }

        public string DateFilterId { get; set; }

        public string WellName { get; set; }

        public string AxisTitle { get; set; }

        public string FormatString { get; set; }

        public string Style { get; set; }

        public bool ShowLegend { get; set; } = true;

        public string LegendPosition { get; set; } = "Bottom";

        public ICollection<ChartSeries> ChartSeries { get; set; } = new List<ChartSeries>();

        [IgnoreClientProperty]
        [JsonIgnore]
        public Type ActualType => string.IsNullOrEmpty(Type) ? null : System.Type.GetType(ViewHelper.GetTypeMapping()[Type]);
    }
}
