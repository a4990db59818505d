/*
 * An approval history entry for the close-out stage that also carries a close-out state.
 */
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts
{
    public class CloseOutApprovalHistory : ApprovalHistory
    {
        public CloseOutState CloseOutState { get; set; }
    }
}
