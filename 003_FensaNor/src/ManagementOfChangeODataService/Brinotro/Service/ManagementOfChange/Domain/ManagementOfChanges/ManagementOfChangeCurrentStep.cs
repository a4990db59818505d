namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Each stage lists its submit step before its pending step. Completed is last at 10, so
    /// inserting a step renumbers every later member.
    /// </summary>
    public enum ManagementOfChangeCurrentStep
    {
        InitialCreation,
        RiskEvaluation,
        EndorsementSubmitForApproval,
        EndorsementPendingForApproval,
        AuthorisationAndApprovalSubmitForApproval,
        AuthorisationAndApprovalPendingForApproval,
        ExtensionSubmitForApproval,
        ExtensionPendingForApproval,
        CloseOutSubmitForApproval,
        CloseoutPendingForApproval,
        Completed
    }
}
