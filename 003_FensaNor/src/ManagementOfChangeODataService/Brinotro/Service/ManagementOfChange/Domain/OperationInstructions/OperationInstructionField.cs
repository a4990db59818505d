namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions
{
    /// <summary>
    /// Field an operation instruction belongs to: HIP, LWP or SK10.
    /// </summary>
    public enum OperationInstructionField
    {
        HIP,
        LWP,
        SK10
    }
}
