using System.Collections.ObjectModel;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports
{
    /// <summary>
    /// The e-mail addresses notified of the HIP fiscal metering reports (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyHIPFiscalMeteringReportNotificationRecipient
    {
        public long Id { get; set; }

        public Collection<string> RecipientEmails { get; set; } = new Collection<string>();
    }
}
