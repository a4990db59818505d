/*
 * Holds one HIP well head's parameters for one day as a client-side OData entity, and
 * HIPWellHeadName tells which well head the row is for. Pressures and similar readings are
 * nullable decimals, while Status, ChokeMode, UpTime and CIPumpStatus are free text. DateUI is a
 * local-time view over Date that stays out of the payload.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads
{
    /// <summary>
    /// A day's parameters of one HIP well head (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyHIPWellHeadParameter : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string HIPWellHeadName { get; set; }

        public string Status { get; set; }

        public decimal? THP { get; set; }

        public decimal? THT { get; set; }

        public decimal? ChokePercentage { get; set; }

        public decimal? ChokeBase { get; set; }

        public string ChokeMode { get; set; }

        public decimal? PCP { get; set; }

        public decimal? SCP { get; set; }

        public decimal? CCP { get; set; }

        /// <summary>
        /// UpTime is a string, not a number or a TimeSpan, so it is kept exactly as entered and is
        /// never calculated from.
        /// </summary>
        public string UpTime { get; set; }

        public decimal? CI { get; set; }

        public decimal? TCP { get; set; }

        public string CIPumpStatus { get; set; }

        public string Remark { get; set; }
    }
}
