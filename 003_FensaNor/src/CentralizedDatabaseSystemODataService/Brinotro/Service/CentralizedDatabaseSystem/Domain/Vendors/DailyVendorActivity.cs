using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors
{
    /// <summary>
    /// A day's activity of one vendor (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyVendorActivity : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string VendorName { get; set; }

        public string Title { get; set; }

        public string Remark { get; set; }

        public string PlanForTomorrow { get; set; }
    }
}
