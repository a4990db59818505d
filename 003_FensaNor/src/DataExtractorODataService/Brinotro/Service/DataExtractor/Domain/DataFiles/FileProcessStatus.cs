namespace DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles
{
    /// <summary>
    /// Where a data file stands in extraction.
    /// </summary>
    public enum FileProcessStatus
    {
        New,
        Processing,
        Processed,
        Failed
    }
}
