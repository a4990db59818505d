using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries
{
    /// <summary>
    /// The names of the wells that have well tests.
    /// </summary>
    public class DistinctWellNameQuery : IRequest<Result<ICollection<string>>>
    {
    }
}
