namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions
{
    /// <summary>
    /// Statuses of an operation instruction, New at 0 through Closed at 6.
    /// </summary>
    public enum OperationInstructionStatus
    {
        New,
        PendingForApproval,
        Completed,
        Deleted,
        Approved,
        Rejected,
        Closed,
    }
}
