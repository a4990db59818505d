using System.Collections.ObjectModel;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports
{
    /// <summary>
    /// The addresses the daily production operations report is mailed to; the program keeps them
    /// all in one record (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyProductionOperationsReportRecipient
    {
        public long Id { get; set; }
        public Collection<string> RecipientEmails { get; set; } = new Collection<string>();
    }
}
