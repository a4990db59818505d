/*
 * Handles the update command by saving the source file directory through the data extractor's
 * generic service and wrapping the outcome in a success or error Result.
 */
using Brinotro.Core.Domain.Services;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Directories.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FileManagements;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;


namespace FensaNor.CentralizedDatabaseSystem.Domain.Directories.Handlers
{
    public class UpdateSourceFileDirectoryCommandHandler : IRequestHandler<UpdateSourceFileDirectoryCommand, Result<SourceFileDirectory>>
    {
        #region Injections

        private readonly IGenericService<SourceFileDirectory> sourceFileDirectoryService;

        #endregion Injections

        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateSourceFileDirectoryCommandHandler(IUnitGenericService<SourceFileDirectory, IDataExtractorUnitOfWork> genericService)
        {
            // Kept as the narrower IGenericService interface, so only its generic operations are
            // used here.
            sourceFileDirectoryService = genericService;
        }

        /// <summary>
        /// Handler for updating a source file directory
        /// </summary>
        public async Task<Result<SourceFileDirectory>> Handle(UpdateSourceFileDirectoryCommand request, CancellationToken cancellationToken)
        {
            // A missing directory yields an error Result instead of an exception, and nothing is
            // saved.
            if (request.SourceFileDirectory == null)
            {
                return new ResultError<SourceFileDirectory>("SourceFileDirectory is null.");
            }
            // UpdateAsync is keyed by the directory's own Id, and its return value replaces the
            // request's property, so the success Result carries the saved state rather than the
            // input.
            request.SourceFileDirectory=await sourceFileDirectoryService.UpdateAsync(request.SourceFileDirectory, request.SourceFileDirectory.Id);


            return new ResultSuccess<SourceFileDirectory>(request.SourceFileDirectory);
        }
    }
}
