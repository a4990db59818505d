using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems
{
    /// <summary>
    /// A day's Rolls-Royce RB211 engine additional parameter monitoring, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyRollsRoyceRB211EngineAdditionalParamMonitoring : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string RollsRoyceRB211EngineName { get; set; }

        public decimal? LPCompressor { get; set; }

        public decimal? HPCompressor { get; set; }

        public decimal? ScavengeTemperatureL2 { get; set; }

        public decimal? ScavengeTemperatureL3 { get; set; }

        public decimal? ScavengeTemperatureL4 { get; set; }
    }
}
