using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems
{
    /// <summary>
    /// A day's levels, flow and pH of one glycol regeneration train (CentralizedDatabaseSystem
    /// OData service entity).
    /// </summary>
    public class DailyGlycolTrain : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string GlycolTrainName { get; set; }

        public decimal? PreviousDayLevel { get; set; }

        public decimal? TodayReportLevel { get; set; }

        public decimal? LevelDrop { get; set; }

        public decimal? Indicator { get; set; }

        public string IndicatorGuide { get; set; }

        public decimal? FlowRate { get; set; }

        public decimal? PH { get; set; }
    }
}
