using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections
{
    /// <summary>
    /// A fault the backend found in the stream densitometer readings (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class StreamDensitometerEvent
    {
        public int Id { get; set; }
        public Microsoft.OData.Edm.Date Date { get; set; }
        public DateTimeOffset EventTime { get; set; }
        public StreamDensitometerEventDetail StreamDensitometerEventDetail { get; set; }
        public AcknowledgementStatus AcknowledgementStatus { get; set; }
        public Acknowledgement Acknowledgement { get; set; }
        public string Remark { get; set; }
    }
}
