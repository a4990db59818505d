namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems
{
    /// <summary>
    /// A produced water treatment system whose name the daily entries suggest (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class ProducedWaterTreatmentSystem
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
