namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions
{
    /// <summary>
    /// A day's SK10 production, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailySK10Production
    {
        public long Id { get; set; }

        public string SK10CumulativeGasExportPerformanceStatus { get; set; }
    }
}
