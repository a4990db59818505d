/*
 * Approval actions; Approved aliases Approve at 2, so ApprovedRejected follows as 3, equal to
 * Reject.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    public enum ApprovalAction
    {
        Undefined,
        Submit,
        Approve,
        Reject,
        Approved = Approve,
        ApprovedRejected,
    }
}
