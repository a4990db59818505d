namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// A management of change record (ManagementOfChange OData service entity).
    /// </summary>
    public class ManagementOfChangeRecord
    {
        public Guid Id { get; set; }
    }
}
