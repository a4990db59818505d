/*
 * Holds one gas chromatography anomaly event with its timing, component reading and
 * acknowledgement. Date is an OData Edm.Date, a calendar day with no time or offset, while
 * EventTime, StartTime and EndTime carry offsets.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections
{
    /// <summary>
    /// An anomaly the backend found in a gas chromatograph component reading (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class GasChromatographyAnomalyEvent
    {
        public int Id { get; set; }
        public Microsoft.OData.Edm.Date Date { get; set; }
        public DateTimeOffset EventTime { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
        /// <summary>
        /// Duration is stored as its own value; nothing here derives it from StartTime and EndTime.
        /// </summary>
        public TimeSpan Duration { get; set; }
        public GasChromatographyAnomalyEventDetail GasChromatographyAnomalyEventDetail { get; set; }
        public AcknowledgementStatus AcknowledgementStatus { get; set; }
        public Acknowledgement Acknowledgement { get; set; }
        public string Remark { get; set; }
    }
}
