/*
 * Loads all source file directories from the data extractor service through its generic service,
 * with no filter, and returns them as a success result.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Directories.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.FileManagements;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Directories.Handlers
{
    /// <summary>
    /// Returns every source file directory of the data extractor.
    /// </summary>
    public class SourceFileDirectoryQueryHandler(IUnitGenericService<SourceFileDirectory, IDataExtractorUnitOfWork> genericService)
        : IRequestHandler<SourceFileDirectoryQuery, Result<ICollection<SourceFileDirectory>>>
    {
        /// <summary>
        /// The primary-constructor service is stored once as the plain generic service, the only
        /// form Handle uses.
        /// </summary>
        private readonly IGenericService<SourceFileDirectory> sourceFileDirectoryService = genericService;

        public async Task<Result<ICollection<SourceFileDirectory>>> Handle(SourceFileDirectoryQuery request, CancellationToken cancellationToken)
        {
            // The query's token is forwarded so the load can be cancelled; the collection holds
            // every directory the service returns.
            var queryResult = await sourceFileDirectoryService.Get().ToCollectionAsync(false, cancellationToken);
            return new ResultSuccess<ICollection<SourceFileDirectory>>(queryResult);
        }
    }
}
