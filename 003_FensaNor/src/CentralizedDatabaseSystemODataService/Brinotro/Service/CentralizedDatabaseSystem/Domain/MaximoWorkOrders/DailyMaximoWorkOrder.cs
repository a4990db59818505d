using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MaximoWorkOrders
{
    /// <summary>
    /// A day's count of Maximo work orders of one type (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyMaximoWorkOrder : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string Period { get; set; }

        public string WorkOrderTypeName { get; set; }

        public int? PM { get; set; }

        public int? CM { get; set; }

        public int? CB { get; set; }

        public int? MO { get; set; }

        public int? Total { get; set; }

        public string Remark { get; set; }
    }
}
