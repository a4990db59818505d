namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications
{
    /// <summary>
    /// What is changed, why, for how long, and which SCE it touches.
    /// </summary>
    public class Identification
    {
        public string DescriptionOfChange { get; set; }

        public string EquipmentTagNumber { get; set; }

        public int DurationOfChange { get; set; }

        public DateTimeOffset ExpiryDate { get; set; }

        /// <summary>
        /// ExpiryDate in local time; kept out of the OData payload.
        /// </summary>
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        public DateTime ExpiryDateUI
        {
            get => ExpiryDate.LocalDateTime;
            set => ExpiryDate = value.ToUniversalTime();
        }

        public ReasonForChange ReasonForChange { get; set; }

        public string OtherReasonForChange { get; set; }

        public DetailOfChange DetailOfChange { get; set; }

        public CategoriesOfChange CategoriesOfChange { get; set; }

        public PriorityOfChange PriorityOfChange { get; set; }

        public bool SCEAffected { get; set; }

        public string SCETagNumber { get; set; }
    }
}
