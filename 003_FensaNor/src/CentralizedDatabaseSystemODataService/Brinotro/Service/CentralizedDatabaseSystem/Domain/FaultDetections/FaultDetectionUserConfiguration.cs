namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections
{
    /// <summary>
    /// The limits the backend's fault detection works with, as the user sets them (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class FaultDetectionUserConfiguration
    {
        public int Id { get; set; }
        public FaultDetectionSetting FaultDetectionSetting { get; set; }
    }

    /// <summary>
    /// The fault detection limits (CentralizedDatabaseSystem OData service complex type).
    /// </summary>
    public class FaultDetectionSetting
    {
        public double ThresholdValueForOutOfRangeStreamDensinometerEvent { get; set; }
        public double ThresholdValueForRunningStreamCheck { get; set; }
        public double ToleranceValueForOutOfRangeGasCompositionEvent { get; set; }
        public int NumberOfReadingsCheckForFreezeReadingEvent { get; set; }
    }
}
