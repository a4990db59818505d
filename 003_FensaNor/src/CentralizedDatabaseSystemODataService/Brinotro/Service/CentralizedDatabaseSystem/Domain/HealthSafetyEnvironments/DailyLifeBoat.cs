using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A day's status of one life boat (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyLifeBoat : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string LifeBoatName { get; set; }

        public string Status { get; set; }

        public string StartDate { get; set; }

        public DateTimeOffset? NTD { get; set; }

        [IgnoreClientProperty]
        public DateTime? NTDDateUI { get => NTD.ToLocalDateTime(); set => NTD = value?.ToUniversalTime(); }

        public string Remark { get; set; }
    }
}
