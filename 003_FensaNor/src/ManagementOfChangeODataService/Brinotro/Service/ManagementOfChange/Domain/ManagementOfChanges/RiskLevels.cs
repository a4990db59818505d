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
        // The names the approval components use for the same levels.
        Low = LowRisk,
        Medium = MediumRisk,
        Moderate = MediumRisk,
        High = HighRisk,
    }
}
