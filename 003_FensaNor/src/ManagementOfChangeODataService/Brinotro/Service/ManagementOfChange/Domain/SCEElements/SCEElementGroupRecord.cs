namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements
{
    /// <summary>
    /// A group of safety critical elements (ManagementOfChange OData service entity).
    /// </summary>
    public class SCEElementGroupRecord
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
