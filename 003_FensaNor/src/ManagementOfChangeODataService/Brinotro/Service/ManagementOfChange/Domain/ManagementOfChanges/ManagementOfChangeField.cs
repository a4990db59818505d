namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Field a change belongs to: HIP, LWP, or Others at 2.
    /// </summary>
    public enum ManagementOfChangeField
    {
        HIP,
        LWP,
        Others
    }
}
