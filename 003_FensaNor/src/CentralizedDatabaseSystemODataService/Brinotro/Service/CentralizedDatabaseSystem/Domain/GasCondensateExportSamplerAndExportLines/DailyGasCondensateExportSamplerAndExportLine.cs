namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GasCondensateExportSamplerAndExportLines
{
    /// <summary>
    /// A day's gas and condensate export sampler and export line record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyGasCondensateExportSamplerAndExportLine
    {
        public long Id { get; set; }
    }
}
