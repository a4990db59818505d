namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations
{
    /// <summary>
    /// The per-zone figures of a WellProductionCalculation (complex value of the CentralizedDatabaseSystem OData service).
    /// </summary>
    public class WellProductionZones
    {
        public WellProductionZone ZoneB { get; set; }

        public WellProductionZone ZoneCD { get; set; }

        public WellProductionZone ZoneEL { get; set; }

        public WellProductionZone ZoneEu { get; set; }

        public WellProductionZone ZoneF { get; set; }

        public WellProductionZone ZoneG { get; set; }

        public WellProductionZone ZoneH { get; set; }

        public WellProductionZone ZoneI { get; set; }

        public WellProductionZone ZoneP1 { get; set; }

        public WellProductionZone ZoneP1a { get; set; }

        public WellProductionZone ZoneP2c { get; set; }

        public WellProductionZone ZoneZ1 { get; set; }

        public WellProductionZone ZoneZ2 { get; set; }

        public WellProductionZone ZoneZ3 { get; set; }

        public WellProductionZone ZoneZ4 { get; set; }
    }

    /// <summary>
    /// One production zone's split ratio and rates.
    /// </summary>
    public class WellProductionZone
    {
        public decimal? SplitRatio { get; set; }

        public decimal? Gas { get; set; }

        public decimal? CGR { get; set; }

        public decimal? Condensate { get; set; }

        public decimal? Water { get; set; }
    }
}
