/*
 * Priority of a change; Normal is 0, the default, and Emergency is 1.
 */
namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications
{
    public enum PriorityOfChange
    {
        Normal,
        Emergency,
    }
}
