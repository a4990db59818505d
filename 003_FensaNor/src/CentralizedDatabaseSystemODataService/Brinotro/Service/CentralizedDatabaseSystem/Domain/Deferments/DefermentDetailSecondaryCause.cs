/*
 * Secondary cause codes, grouped by letter: 25 members, W1 is 0 and E4 is 24.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// The codes of DefermentDetailSecondaryCauseUI.
    /// </summary>
    public enum DefermentDetailSecondaryCause
    {
        W1, W2, W3,
        O1, O2, O3, O4, O5, O6,
        R1, R2, R3, R4,
        P1, P2, P3, P4, P5, P6, P7, P8,
        E1, E2, E3, E4,
    }
}
