/*
 * Gives typed access to the data files of the service reached through the client named below.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.DataFiles;
using Microsoft.OData.Extensions.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FileManagements;

/// <summary>
/// The DataExtractor OData service.
/// </summary>
public class DataExtractorUnitOfWork : ODataUnitOfWork, IDataExtractorUnitOfWork
{
    /// <summary>
    /// The base class receives the client factory and the client name "DataExtractor".
    /// </summary>
    public DataExtractorUnitOfWork(IODataClientFactory clientFactory)
        : base(clientFactory, "DataExtractor")
    {
    }

    public IGenericRepository<DataFile> DataFileRepository => Repository<DataFile>();
}
