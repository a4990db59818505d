/*
 * Outcome of a close-out: revert to the original state or make it permanent.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts
{
    public enum CloseOutState
    {
        RevertOriginalState,
        MadePermanentState,
    }
}
