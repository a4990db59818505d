namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements
{
    /// <summary>
    /// A safety critical element (ManagementOfChange OData service entity).
    /// </summary>
    public class SCEElementRecord
    {
        public long Id { get; set; }

        public long? SCEGroupId { get; set; }

        public string SCECode { get; set; }

        public string SCEName { get; set; }

        public string SCEDescription { get; set; }
    }
}
