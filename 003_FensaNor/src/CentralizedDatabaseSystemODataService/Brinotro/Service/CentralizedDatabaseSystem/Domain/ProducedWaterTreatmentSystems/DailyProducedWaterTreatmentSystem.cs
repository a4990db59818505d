/*
 * Holds one day's produced water treatment record as exchanged with the OData service. Dates
 * travel as DateTimeOffset; each UI twin, skipped in serialization by IgnoreClientProperty, reads
 * its value through ToLocalDateTime and stores what is set as UTC via ToUniversalTime.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems
{
    /// <summary>
    /// A day's status and analysis of one produced water treatment system
    /// (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyProducedWaterTreatmentSystem : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Has no backing field: every set overwrites Date, so the two cannot drift apart.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string ProducedWaterTreatmentSystemName { get; set; }

        public string Status { get; set; }

        public string AnalyserStatus { get; set; }

        public decimal? PH { get; set; }

        public decimal? Iron { get; set; }

        public DateTimeOffset? LastSkimmingDate { get; set; }

        /// <summary>
        /// Setting null clears LastSkimmingDate, since the null-conditional call yields null.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime? LastSkimmingDateUI { get => LastSkimmingDate.ToLocalDateTime(); set => LastSkimmingDate = value?.ToUniversalTime(); }

        public string LastSkimmingRemark { get; set; }

        public string EquipmentRemark { get; set; }
    }
}
