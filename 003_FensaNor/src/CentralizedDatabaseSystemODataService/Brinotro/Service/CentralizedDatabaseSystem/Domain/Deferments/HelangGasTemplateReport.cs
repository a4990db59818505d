namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// The yearly deferment template report of one field and product (CentralizedDatabaseSystem
    /// OData service entity); only the members its view uses.
    /// </summary>
    public class HelangGasTemplateReport
    {
        public long Id { get; set; }

        public int Year { get; set; }
    }
}
