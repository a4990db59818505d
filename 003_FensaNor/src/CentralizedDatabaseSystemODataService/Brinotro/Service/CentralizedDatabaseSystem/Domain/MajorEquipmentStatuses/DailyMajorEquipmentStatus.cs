namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses
{
    /// <summary>
    /// A day's major equipment status, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyMajorEquipmentStatus
    {
        public long Id { get; set; }
    }
}
