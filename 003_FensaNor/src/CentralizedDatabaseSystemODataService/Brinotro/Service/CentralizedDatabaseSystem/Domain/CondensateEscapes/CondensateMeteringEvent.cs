using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes
{
    /// <summary>
    /// A condensate escape found by the backend in the condensate metering readings (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class CondensateMeteringEvent
    {
        public int Id { get; set; }
        public Microsoft.OData.Edm.Date Date { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
        public TimeSpan Duration { get; set; }
        public bool IsGenuine { get; set; }
        public double? FI3200_CU_MASS_Diff { get; set; }
        public AcknowledgementStatus Acknowledgement { get; set; }
        public Acknowledgement AcknowledgementInfo { get; set; }
    }
}
