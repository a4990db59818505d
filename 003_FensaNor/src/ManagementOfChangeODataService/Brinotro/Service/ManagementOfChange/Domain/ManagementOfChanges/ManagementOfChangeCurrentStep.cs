/*
 * Steps a change record moves through, numbered in order from InitialCreation at 0 to Completed at
 * 10; most stages have a submit step followed by a pending-approval step.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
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
        Completed,
        // The names the approval components use for the same steps.
        Create = InitialCreation,
        /// <summary>
        /// Each alias takes the value of the step it names, so Endorsement is 2 and
        /// CloseOutApproval is 9. Parsing either name gives the same value, and turning such a
        /// value back into text may return any of its names.
        /// </summary>
        Endorsement = EndorsementSubmitForApproval,
        EndorsementApproval = EndorsementPendingForApproval,
        Endoresement = EndorsementPendingForApproval,
        Authorisation = AuthorisationAndApprovalSubmitForApproval,
        AuthorisationApproval = AuthorisationAndApprovalPendingForApproval,
        AuthorizeApprove = AuthorisationAndApprovalPendingForApproval,
        Extension = ExtensionSubmitForApproval,
        ExtensionRequest = ExtensionSubmitForApproval,
        ExtensionApproval = ExtensionPendingForApproval,
        CloseOut = CloseOutSubmitForApproval,
        CloseOutRequest = CloseOutSubmitForApproval,
        CloseOutApproval = CloseoutPendingForApproval,
    }
}
