using System.Collections.ObjectModel;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.DefaultApprovers
{
    /// <summary>
    /// The one settings record of designated approvers: e-mails of line managers and approving
    /// authorities proposed on new records.
    /// </summary>
    public class DefaultApprover
    {
        public long Id { get; set; }

        public Collection<string> LineManagers { get; set; } = new();

        public Collection<string> ApprovingAuthorities { get; set; } = new();
    }
}
