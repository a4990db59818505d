namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems
{
    /// <summary>
    /// A day's cooling medium analysis result, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyAnalysisResult
    {
        public long Id { get; set; }
    }
}
