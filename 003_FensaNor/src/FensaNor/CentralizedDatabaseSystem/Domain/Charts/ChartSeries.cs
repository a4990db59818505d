using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Charts
{
    /// <summary>
    /// One series of a Chart: the ValueProperty of each record plotted over CategoryProperty, from
    /// the chart's records or, when Type is set, from the records of that type.
    /// </summary>
    public class ChartSeries
    {
        public string Title { get; set; }

        public ChartType ChartType { get; set; }

        public string GroupProperty { get; set; }

        public string CategoryProperty { get; set; } = "Date";

        public string ValueProperty { get; set; }

        public ChartSeriesTransform Transform { get; set; }

        public ExecutionType ExecutionType { get; set; }

        public int Sequence { get; set; }

        public bool Smooth { get; set; }

        public string LineType { get; set; }

        public string MarkerType { get; set; }

        public string Color { get; set; }

        public string ValueFormatString { get; set; }

        public string Type { get; set; }

        public decimal? ScaleDivision { get; set; }

        public bool AllowRemark { get; set; }

        [IgnoreClientProperty]
        [JsonIgnore]
        public Type ActualType => string.IsNullOrEmpty(Type) ? null : System.Type.GetType(ViewHelper.GetTypeMapping()[Type]);
    }
}
