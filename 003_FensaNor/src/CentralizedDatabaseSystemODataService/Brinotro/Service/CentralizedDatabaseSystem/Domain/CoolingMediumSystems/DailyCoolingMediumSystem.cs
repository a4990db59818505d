namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems
{
    /// <summary>
    /// A day's cooling medium system record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyCoolingMediumSystem
    {
        public long Id { get; set; }
    }
}
