namespace DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders
{
    /// <summary>
    /// A folder the data extractor watches (DataExtractor OData service entity).
    /// </summary>
    public class DataFolder : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }
    }

    /// <summary>
    /// A query for one DataFolder, as ByKey returns it.
    /// </summary>
    public class DataFolderSingle : global::Microsoft.OData.Client.DataServiceQuerySingle<DataFolder>
    {
        public DataFolderSingle(global::Microsoft.OData.Client.DataServiceContext context, string path)
            : base(context, path)
        {
        }
    }
}
