using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems
{
    /// <summary>
    /// A day's de-oiler injection at one injection point (CentralizedDatabaseSystem OData service
    /// entity).
    /// </summary>
    public class DailyDeOilerInjection : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string InjectionStatus { get; set; }

        public string InjectionPoint { get; set; }

        public decimal? TodayLevel { get; set; }

        public decimal? YesterdayLevel { get; set; }

        public decimal? LevelDrop { get; set; }

        public string PumpStroke { get; set; }

        public string PumpDischarge { get; set; }

        public int? TotalTank { get; set; }

        public int? Drums { get; set; }
    }
}
