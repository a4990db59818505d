namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Five likelihood levels, A to E, with values 0 to 4 in declaration order.
    /// </summary>
    public enum LikelihoodLevels
    {
        LikelihoodLevelA,
        LikelihoodLevelB,
        LikelihoodLevelC,
        LikelihoodLevelD,
        LikelihoodLevelE,
    }
}
