namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems
{
    /// <summary>
    /// A day's well stream cooler record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyWellStreamCooler
    {
        public long Id { get; set; }
    }
}
