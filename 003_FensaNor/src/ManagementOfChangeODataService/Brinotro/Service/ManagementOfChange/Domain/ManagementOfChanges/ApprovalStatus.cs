namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Pending is 0, so a status that was never assigned reads as Pending.
    /// </summary>
    public enum ApprovalStatus
    {
        Pending,
        Approved,
        Rejected,
        // The names the approval dialog uses for the same answers.
        Approve = Approved,
        Reject = Rejected,
    }
}
