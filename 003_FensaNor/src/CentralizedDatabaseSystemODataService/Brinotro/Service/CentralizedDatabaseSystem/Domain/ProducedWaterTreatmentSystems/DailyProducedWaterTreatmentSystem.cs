namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems
{
    /// <summary>
    /// A day's produced water treatment system record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyProducedWaterTreatmentSystem
    {
        public long Id { get; set; }
    }
}
