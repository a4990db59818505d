namespace DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories
{
    /// <summary>
    /// A directory the data extractor reads source files from (DataExtractor OData service entity).
    /// </summary>
    public class SourceFileDirectory
    {
        public long Id { get; set; }

        public string Section { get; set; }

        public string Folder { get; set; }

        public string BackupFolder { get; set; }
    }
}
