using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport
{
    /// <summary>
    /// One equipment's availability and reliability figures (in days) for the period starting at
    /// Date (CentralizedDatabaseSystem OData service entity). The equipment type is the facility
    /// the reports group by.
    /// </summary>
    public class DailyAvailabilityAndReliability : IDaily
    {
        public long Id { get; set; }
        public string EquipmentType { get; set; }
        public string EquipmentID { get; set; }
        public string EquipmentDescription { get; set; }
        public decimal? Uptime { get; set; }
        public decimal? Downtime { get; set; }
        public decimal? Standby { get; set; }
        public decimal? Maintenance { get; set; }
        public DateTimeOffset Date { get; set; }

        [Microsoft.OData.Client.IgnoreClientProperty]
        public DateTime DateUI
        {
            get => Date.LocalDateTime;
            set => Date = value.ToUniversalTime();
        }
    }
}
