namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Attachments
{
    /// <summary>
    /// A file kept in the workspace store, named by its id there.
    /// </summary>
    public class Attachment
    {
        public Guid FileId { get; set; }

        public string FileName { get; set; }
    }
}
