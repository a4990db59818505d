/*
 * Returns the distinct well names from the centralized database system service, wrapped in a
 * successful Result.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using MediatR;


namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class DistinctWellNameQueryHandler : IRequestHandler<DistinctWellNameQuery, Result<ICollection<string>>>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;
        public DistinctWellNameQueryHandler(ICentralizedDatabaseSystemService cdsService)
        {
            centralizedDatabaseSystemService = cdsService;
        }

        public async Task<Result<ICollection<string>>> Handle(DistinctWellNameQuery request, CancellationToken cancellationToken)
        {
            // No data from the request is used here. Whatever the service returns, including an
            // empty collection, is wrapped as success, and exceptions from the service propagate.
            return new ResultSuccess<ICollection<string>>(await centralizedDatabaseSystemService.GetDistinctWellNameAsync());
        }
    }
}
