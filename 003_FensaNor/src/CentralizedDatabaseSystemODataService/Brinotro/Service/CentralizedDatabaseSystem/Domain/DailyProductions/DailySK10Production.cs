using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions
{
    /// <summary>
    /// A day's gas export of the SK10 field (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailySK10Production : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? SK10CumulativeGasExport { get; set; }

        public decimal? SK10GasExportGODCPlan { get; set; }

        public string SK10GasExportGODCPlanRemark { get; set; }

        public string SK10CumulativeGasExportPerformanceStatus { get; set; }
    }
}
