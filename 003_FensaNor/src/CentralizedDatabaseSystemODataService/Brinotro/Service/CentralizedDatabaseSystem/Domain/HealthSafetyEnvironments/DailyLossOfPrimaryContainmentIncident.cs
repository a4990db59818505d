using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A day's counts of major, minor and other losses of primary containment and the dates of the
    /// last ones (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyLossOfPrimaryContainmentIncident : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public int? MajorLOPC { get; set; }

        public DateTimeOffset? LastMajorLOPC { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastMajorLOPCUI { get => LastMajorLOPC.ToLocalDateTime(); set => LastMajorLOPC = value?.ToUniversalTime(); }

        public int? MinorLOPC { get; set; }

        public DateTimeOffset? LastMinorLOPC { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastMinorLOPCUI { get => LastMinorLOPC.ToLocalDateTime(); set => LastMinorLOPC = value?.ToUniversalTime(); }

        public int? OtherLOPC { get; set; }

        public DateTimeOffset? LastOtherLOPC { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastOtherLOPCUI { get => LastOtherLOPC.ToLocalDateTime(); set => LastOtherLOPC = value?.ToUniversalTime(); }
    }
}
