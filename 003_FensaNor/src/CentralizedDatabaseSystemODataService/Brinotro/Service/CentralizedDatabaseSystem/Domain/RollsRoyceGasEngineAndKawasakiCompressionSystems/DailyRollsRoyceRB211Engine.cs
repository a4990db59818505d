namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems
{
    /// <summary>
    /// A day's Rolls-Royce RB211 engine record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyRollsRoyceRB211Engine
    {
        public long Id { get; set; }
    }
}
