namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes
{
    /// <summary>
    /// A condensate metering event record of a station (CentralizedDatabaseSystem OData service
    /// entity); it is pending until approved.
    /// </summary>
    public class CondensateMeteringEventRecordDataProvider
    {
        public long Id { get; set; }

        public long StationId { get; set; }

        public DateTimeOffset? StartDateTime { get; set; }

        public DateTimeOffset? ApprovedDateTime { get; set; }
    }
}
