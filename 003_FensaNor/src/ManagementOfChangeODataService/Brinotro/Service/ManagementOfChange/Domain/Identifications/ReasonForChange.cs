/*
 * Reasons a change is raised, numbered 0 to 5, with Others last at 5.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications
{
    public enum ReasonForChange
    {
        Deviation,
        Deferment,
        Improvement,
        Deficiency,
        Decommissioning,
        Others,
    }
}
