/*
 * Carries one operating change entered against a report day: its tag, reference number, remark and
 * optional raised and expiry dates. Each stored DateTimeOffset has a DateTime wrapper that is left
 * out of the OData payload. The wrapper reads through ToLocalDateTime and writes through
 * ToUniversalTime.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// An operating change, as recorded on a day (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyOperatingChange : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string TagName { get; set; }

        public DateTimeOffset? RaisedDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? RaisedDateUI { get => RaisedDate.ToLocalDateTime(); set => RaisedDate = value?.ToUniversalTime(); }

        /// <summary>
        /// ExpiredDate is nullable, so a change can be sent without an expiry. Setting
        /// ExpiredDateUI to null leaves ExpiredDate null rather than throwing.
        /// </summary>
        public DateTimeOffset? ExpiredDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? ExpiredDateUI { get => ExpiredDate.ToLocalDateTime(); set => ExpiredDate = value?.ToUniversalTime(); }

        public string ReferenceNumber { get; set; }

        public string Remark { get; set; }
    }
}
