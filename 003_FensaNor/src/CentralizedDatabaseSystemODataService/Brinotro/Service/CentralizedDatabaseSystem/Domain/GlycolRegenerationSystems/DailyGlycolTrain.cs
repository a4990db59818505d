namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GlycolRegenerationSystems
{
    /// <summary>
    /// A day's glycol train record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyGlycolTrain
    {
        public long Id { get; set; }
    }
}
