using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A long-term override or inhibit on an alarm or trip, as recorded on a day
    /// (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyLongTermOverridesInhibitsOnAlarmTrip : IEntity, IDaily, IExtras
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

        public DateTimeOffset RaisedDate { get; set; }

        [IgnoreClientProperty]
        public DateTime RaisedDateUI { get => RaisedDate.ToLocalDateTime(); set => RaisedDate = value.ToUniversalTime(); }

        public string MaximoWorkOrder { get; set; }

        public string Location { get; set; }

        public string LongDescriptionRemark { get; set; }
    }
}
