namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Statuses of a change record; values follow declaration order, New at 0 through Closed at 14,
    /// so inserting a member shifts every later value.
    /// </summary>
    public enum ManagementOfChangeStatus
    {
        New,
        Pending,
        Extension,
        ClosedOut,
        Deleted,
        Approved,
        Rejected,
        PendingForCloseOut,
        PendingForAuthorityApproval,
        PendingForLineManagerApproval,
        Draft,
        InProgress,
        Extended,
        PendingReview,
        Closed,
    }
}
