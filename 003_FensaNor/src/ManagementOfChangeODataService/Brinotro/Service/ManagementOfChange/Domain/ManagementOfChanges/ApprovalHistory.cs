using System.Collections.ObjectModel;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Who acted on an approval stage, when, and the approver rows as they stood then.
    /// </summary>
    public class ApprovalHistory
    {
        public DateTimeOffset Date { get; set; }

        public ApprovalAction ApprovalAction { get; set; }

        public string ActionBy { get; set; }

        public Collection<ManagerApproval> ManagerApprovals { get; set; } = new();
    }
}
