/*
 * Defines a MediatR request that carries one source file directory to update and expects back a
 * Result wrapping the updated directory.
 */
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;


namespace FensaNor.CentralizedDatabaseSystem.Domain.Directories.Commands
{

    public class UpdateSourceFileDirectoryCommand:IRequest<Result<SourceFileDirectory>>
    {
    

        public SourceFileDirectory SourceFileDirectory { get; set; }

      

    }
}
