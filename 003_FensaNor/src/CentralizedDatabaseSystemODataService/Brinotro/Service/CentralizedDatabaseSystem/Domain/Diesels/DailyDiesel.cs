namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Diesels
{
    /// <summary>
    /// A day's diesel record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyDiesel
    {
        public long Id { get; set; }
    }
}
