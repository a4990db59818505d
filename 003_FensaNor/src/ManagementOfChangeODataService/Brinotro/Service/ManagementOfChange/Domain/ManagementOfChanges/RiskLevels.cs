namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Values rise with severity, from LowRisk 0 to VeryHighRisk 3, so numeric comparison follows
    /// risk order.
    /// </summary>
    public enum RiskLevels
    {
        LowRisk,
        MediumRisk,
        HighRisk,
        VeryHighRisk,
    }
}
