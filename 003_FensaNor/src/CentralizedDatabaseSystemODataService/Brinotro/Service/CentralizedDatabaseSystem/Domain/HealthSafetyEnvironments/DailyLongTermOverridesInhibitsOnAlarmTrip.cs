namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments
{
    /// <summary>
    /// A long-term override or inhibit on an alarm or trip, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyLongTermOverridesInhibitsOnAlarmTrip
    {
        public long Id { get; set; }
    }
}
