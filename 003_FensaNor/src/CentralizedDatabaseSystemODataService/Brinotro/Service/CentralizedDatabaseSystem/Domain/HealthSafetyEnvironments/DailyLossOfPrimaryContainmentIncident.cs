namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A day's loss of primary containment incident record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyLossOfPrimaryContainmentIncident
    {
        public long Id { get; set; }
    }
}
