namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// One approver row of an approval stage.
    /// </summary>
    public class ManagerApproval
    {
        public Approver Approver { get; set; } = new();
    }
}
