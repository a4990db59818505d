namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems
{
    /// <summary>
    /// A day's Rolls-Royce RB211 engine additional parameter monitoring, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyRollsRoyceRB211EngineAdditionalParamMonitoring
    {
        public long Id { get; set; }
    }
}
