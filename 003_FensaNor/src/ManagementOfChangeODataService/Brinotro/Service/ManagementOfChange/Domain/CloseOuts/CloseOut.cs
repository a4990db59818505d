using System.Collections.ObjectModel;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts
{
    /// <summary>
    /// The close-out stage of a record: the state it closes in, its approvers and their history.
    /// </summary>
    public class CloseOut
    {
        public DateTimeOffset? Date { get; set; }

        public CloseOutState CloseOutState { get; set; }

        public Collection<ManagerApproval> ManagerApprovals { get; set; } = new();

        public Collection<CloseOutApprovalHistory> ApprovalHistories { get; set; } = new();
    }
}
