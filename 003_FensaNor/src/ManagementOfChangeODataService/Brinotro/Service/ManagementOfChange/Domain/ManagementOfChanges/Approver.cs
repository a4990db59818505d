namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// A person asked to approve, with the answer given.
    /// </summary>
    public class Approver
    {
        public string Email { get; set; }

        public string Name { get; set; }

        public string Department { get; set; }

        public string Designation { get; set; }

        public string Comment { get; set; }

        public string Signature { get; set; }

        public ApprovalStatus? ApprovalStatus { get; set; }

        public DateTimeOffset? Date { get; set; }

        /// <summary>
        /// Date in local time; kept out of the OData payload.
        /// </summary>
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        public DateTime? DateUI
        {
            get => Date?.LocalDateTime;
            set => Date = value?.ToUniversalTime();
        }
    }
}
