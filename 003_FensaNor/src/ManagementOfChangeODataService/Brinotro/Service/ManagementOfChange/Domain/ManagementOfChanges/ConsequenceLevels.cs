namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Five consequence levels numbered 0 to 4, so ConsequenceLevel1 has value 0.
    /// </summary>
    public enum ConsequenceLevels
    {
        ConsequenceLevel1,
        ConsequenceLevel2,
        ConsequenceLevel3,
        ConsequenceLevel4,
        ConsequenceLevel5,
    }
}
