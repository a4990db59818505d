using System.Collections.ObjectModel;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Recipients
{
    /// <summary>
    /// The e-mail addresses that receive one kind of report (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class Recipient
    {
        public long Id { get; set; }

        public RecipientType RecipientType { get; set; }

        public Collection<string> RecipientEmails { get; set; } = new Collection<string>();
    }

    public enum RecipientType
    {
        CDRReport = 0,
    }
}
