namespace DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders
{
    #region ExtensionMethods
    /// <summary>
    /// Extension methods for Brinotro.Service.DataExtractor.Domain.DataFolder.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Builds a single-entity query from an arbitrary key map, so composite or renamed keys can
        /// be addressed. The key map is serialized with the source query's context, so the key
        /// literal follows that context's URL conventions. No request is sent here; the returned
        /// query runs only when it is executed or enumerated.
        /// </summary>
        public static global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolderSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolder> _source, global::System.Collections.Generic.IDictionary<string, object> keys)
        {
            return new global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolderSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }

        /// <summary>
        /// Convenience overload for the common case where "Id" is the entity's only key. The
        /// dictionary key must match the key property name exactly, since the serializer writes it
        /// into the path.
        /// </summary>
        public static global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolderSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolder> _source, long id)
        {
            global::System.Collections.Generic.IDictionary<string, object> keys = new global::System.Collections.Generic.Dictionary<string, object>
            {
                { "Id", id }
            };
            // The key path is appended to the source query's path, so calling this on a query that
            // already has options or a key segment yields a different path than calling it on the
            // entity set itself.
            return new global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFolders.DataFolderSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }
    }
    #endregion
}

namespace DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles
{
    #region DataFileSingle
    /// <summary>
    /// There are no comments for Brinotro.Service.DataExtractor.Domain.DataFileSingle in the schema.
    /// </summary>
    public class DataFileSingle : global::Microsoft.OData.Client.DataServiceQuerySingle<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile>
    {
        /// <summary>
        /// Initializes a new DataFileSingle instance.
        /// </summary>
        public DataFileSingle(global::Microsoft.OData.Client.DataServiceContext context, string path)
            : base(context, path) { }

        /// <summary>
        /// Initializes a new DataFileSingle instance.
        /// </summary>
        public DataFileSingle(global::Microsoft.OData.Client.DataServiceContext context, string path, bool isComposable)
            : base(context, path, isComposable) { }

        /// <summary>
        /// Initializes a new DataFileSingle instance.
        /// </summary>
        public DataFileSingle(global::Microsoft.OData.Client.DataServiceQuerySingle<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile> query)
            : base(query)
        {
        }
    }
    #endregion

    #region Entities
    /// <summary>
    /// There are no comments for Brinotro.Service.DataExtractor.Domain.DataFile in the schema.
    /// </summary>
    /// <KeyProperties>
    /// Id
    /// </KeyProperties>
    [global::Microsoft.OData.Client.KeyAttribute("Id")]
    public class DataFile : global::Microsoft.OData.Client.BaseEntityType
    {
        #region Factory Method
        /// <summary>
        /// Create a new Brinotro.Service.DataExtractor.Domain.DataFile object.
        /// </summary>
        /// <param name="ID">Initial value of Id.</param>
        /// <param name="lastModifiedDateTime">Initial value of LastModifiedDateTime.</param>
        /// <param name="processStatus">Initial value of ProcessStatus.</param>
        /// <param name="numberOfAttempts">Initial value of NumberOfAttempts.</param>
        /// <param name="xmin">Initial value of xmin.</param>
        public static global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile CreateDataFile(long ID, global::System.DateTimeOffset lastModifiedDateTime, global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.FileProcessStatus processStatus, int numberOfAttempts, long xmin)
        {
            // Only the key and the non-nullable properties are required here. The string
            // properties and the nullable times start as null, so a DataFile made this way and
            // posted has no folder, section, file name or error text unless they are set
            // afterwards.
            return new global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile
            {
                // Id is the entity key (see KeyAttribute). Changing it on a tracked instance does
                // not move the tracked entity to a new key, so set it before the instance is
                // attached or added to the context.
                Id = ID,
                LastModifiedDateTime = lastModifiedDateTime,
                ProcessStatus = processStatus,
                NumberOfAttempts = numberOfAttempts,
                xmin = xmin
            };
        }
        #endregion
        #region Primitive Properties
        /// <summary>
        /// There are no comments for Property Id in the schema.
        /// </summary>
        public long Id
        {
            get
            {
                return this._Id;
            }
            set
            {
                this._Id = value;
            }
        }
        private long _Id;

        /// <summary>
        /// There are no comments for Property FolderName in the schema.
        /// </summary>
        public string FolderName
        {
            get
            {
                return this._FolderName;
            }
            set
            {
                this._FolderName = value;
            }
        }
        private string _FolderName;

        /// <summary>
        /// There are no comments for Property Section in the schema.
        /// </summary>
        public string Section
        {
            get
            {
                return this._Section;
            }
            set
            {
                this._Section = value;
            }
        }
        private string _Section;

        /// <summary>
        /// There are no comments for Property FileName in the schema.
        /// </summary>
        public string FileName
        {
            get
            {
                return this._FileName;
            }
            set
            {
                this._FileName = value;
            }
        }
        private string _FileName;

        /// <summary>
        /// There are no comments for Property LastModifiedDateTime in the schema.
        /// </summary>
        public global::System.DateTimeOffset LastModifiedDateTime
        {
            get
            {
                return this._LastModifiedDateTime;
            }
            set
            {
                this._LastModifiedDateTime = value;
            }
        }
        /// <summary>
        /// A non-nullable DateTimeOffset defaults to DateTimeOffset.MinValue when it is not set, so
        /// an uninitialised instance reports a real-looking but meaningless modification time
        /// rather than null.
        /// </summary>
        private global::System.DateTimeOffset _LastModifiedDateTime;

        /// <summary>
        /// There are no comments for Property JobStartDateTime in the schema.
        /// </summary>
        public global::System.Nullable<global::System.DateTimeOffset> JobStartDateTime
        {
            get
            {
                return this._JobStartDateTime;
            }
            set
            {
                this._JobStartDateTime = value;
            }
        }
        /// <summary>
        /// Nullable, so null means no job start was recorded; callers must check HasValue before
        /// reading it.
        /// </summary>
        private global::System.Nullable<global::System.DateTimeOffset> _JobStartDateTime;

        /// <summary>
        /// There are no comments for Property ProcessedLastModifiedDateTime in the schema.
        /// </summary>
        public global::System.Nullable<global::System.DateTimeOffset> ProcessedLastModifiedDateTime
        {
            get
            {
                return this._ProcessedLastModifiedDateTime;
            }
            set
            {
                this._ProcessedLastModifiedDateTime = value;
            }
        }
        /// <summary>
        /// Kept separately from LastModifiedDateTime so the two can be compared. Null means there
        /// is no recorded processed time.
        /// </summary>
        private global::System.Nullable<global::System.DateTimeOffset> _ProcessedLastModifiedDateTime;

        /// <summary>
        /// There are no comments for Property ProcessStatus in the schema.
        /// </summary>
        public global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.FileProcessStatus ProcessStatus
        {
            get
            {
                return this._ProcessStatus;
            }
            set
            {
                this._ProcessStatus = value;
            }
        }
        /// <summary>
        /// An enum's default is the member whose value is 0, so an instance not built through
        /// CreateDataFile takes that status until one is assigned.
        /// </summary>
        private global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.FileProcessStatus _ProcessStatus;

        /// <summary>
        /// There are no comments for Property ErrorMessage in the schema.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return this._ErrorMessage;
            }
            set
            {
                this._ErrorMessage = value;
            }
        }
        private string _ErrorMessage;

        /// <summary>
        /// There are no comments for Property NumberOfAttempts in the schema.
        /// </summary>
        public int NumberOfAttempts
        {
            get
            {
                return this._NumberOfAttempts;
            }
            set
            {
                this._NumberOfAttempts = value;
            }
        }
        /// <summary>
        /// Plain int with no bounds check in the setter, so any value, including a negative one, is
        /// accepted and sent as given.
        /// </summary>
        private int _NumberOfAttempts;

        /// <summary>
        /// There are no comments for Property xmin in the schema.
        /// </summary>
        public long xmin
        {
            get
            {
                return this._xmin;
            }
            set
            {
                this._xmin = value;
            }
        }
        /// <summary>
        /// Required by CreateDataFile alongside the key, so a value must be supplied whenever an
        /// instance is built through the factory. The setter stores whatever it is given without
        /// any check.
        /// </summary>
        private long _xmin;
        #endregion
    }
    #endregion

    #region ExtensionMethods
    /// <summary>
    /// Extension methods for Brinotro.Service.DataExtractor.Domain.DataFile.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Same as the DataFolder overload: an arbitrary key map is serialized with the source
        /// context into a key path, and nothing is sent until the query executes.
        /// </summary>
        public static global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFileSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile> _source, global::System.Collections.Generic.IDictionary<string, object> keys)
        {
            return new global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFileSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }

        /// <summary>
        /// Single-key shortcut. The "Id" name must match the KeyAttribute on DataFile.
        /// </summary>
        public static global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFileSingle ByKey(this global::Microsoft.OData.Client.DataServiceQuery<global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFile> _source, long id)
        {
            global::System.Collections.Generic.IDictionary<string, object> keys = new global::System.Collections.Generic.Dictionary<string, object>
            {
                { "Id", id }
            };
            // The returned DataFileSingle is composable by default through its two-argument
            // constructor, so navigation or further query options can still be appended.
            return new global::DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles.DataFileSingle(_source.Context, _source.GetKeyPath(global::Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }
    }
    #endregion
}
