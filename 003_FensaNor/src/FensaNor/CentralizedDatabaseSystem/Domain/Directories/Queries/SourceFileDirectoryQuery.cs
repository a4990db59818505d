using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Directories.Queries
{
    /// <summary>
    /// Every source file directory of the data extractor.
    /// </summary>
    public class SourceFileDirectoryQuery : IRequest<Result<ICollection<SourceFileDirectory>>>
    {
    }
}
