namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections
{
    /// <summary>
    /// A day's Inowac injection record, a section of the combined daily report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyInowacInjection
    {
        public long Id { get; set; }
    }
}
