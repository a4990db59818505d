namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections
{
    /// <summary>
    /// The readings behind a stream densitometer event (CentralizedDatabaseSystem OData service complex type).
    /// </summary>
    public class StreamDensitometerEventDetail
    {
        public double OnlineStreamValueDifference { get; set; }
        public double ThresholdUsed { get; set; }
    }

    /// <summary>
    /// The readings behind a gas composition event (CentralizedDatabaseSystem OData service complex type).
    /// </summary>
    public class GasCompositionEventDetail
    {
        public double Total { get; set; }
    }

    /// <summary>
    /// The component reading behind a gas chromatography anomaly event (CentralizedDatabaseSystem OData service complex type).
    /// </summary>
    public class GasChromatographyAnomalyEventDetail
    {
        public string ComponentName { get; set; }
        public double ComponentValue { get; set; }
    }
}
