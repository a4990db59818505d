using System.Collections.ObjectModel;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// One approval stage of a record (endorsement, authorisation and approval): its approvers and
    /// the history of its approvals.
    /// </summary>
    public class Approval
    {
        public Collection<ManagerApproval> ManagerApprovals { get; set; } = new();

        public Collection<ApprovalHistory> ApprovalHistories { get; set; } = new();
    }
}
