namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems
{
    /// <summary>
    /// A day's well head and separation system record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyWellHeadAndSeparationSystem
    {
        public long Id { get; set; }
    }
}
