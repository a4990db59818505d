namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions
{
    /// <summary>
    /// Steps of an operation instruction, 0 to 5 from InitialCreation to Completed, with
    /// endorsement before approval.
    /// </summary>
    public enum OperationInstructionCurrentStep
    {
        InitialCreation,
        EndorsementSubmitForApproval,
        EndorsementPendingForApproval,
        ApprovalSubmitForApproval,
        ApprovalPendingForApproval,
        Completed
    }
}
