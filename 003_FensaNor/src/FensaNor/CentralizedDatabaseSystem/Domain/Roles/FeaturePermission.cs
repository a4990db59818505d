/*
 * Features a role can be granted; values follow declaration order, from Operation at 0 to
 * FaultDetection at 12, so reordering members changes any value stored as a number.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Roles
{
    public enum FeaturePermission
    {
        Operation,
        CombinedDailyReport,
        ManagementOfChange,
        WellAllocation,
        Deferment,
        PEReport,
        Administration,
        AvailabilityAndReliability,
        DailyProductionOperationReport,
        ManagementOfChangeApprover,
        HIPFiscalReport,
        CondensateEscape,
        FaultDetection
    }
}
