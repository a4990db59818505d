/*
 * Answers WellQuery with one page of Well entities from the generic service, optionally narrowed
 * by a name search. Rows are ordered by Name before Skip and Take, so the same request yields the
 * same page.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;

using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class WellQueryHandler(IUnitGenericService<Well, ICentralizedDatabaseSystemUnitOfWork> genericService) : IRequestHandler<WellQuery, Result<ICollection<Well>>>
    {
        private readonly IGenericService<Well> wellService = genericService;
        public async Task<Result<ICollection<Well>>> Handle(WellQuery request, CancellationToken cancellationToken)
        {
            var queryable = wellService.Get();
            if (!string.IsNullOrEmpty(request.Search))
            {
                // Only the search term is upper-cased, so "ab" matches a stored "XAB1" but matches
                // "xab1" only if the database comparison ignores case.
                queryable = queryable.Where(x => x.Name.Contains(request.Search.ToUpper()));
            }
            // Skip and Take are read through .Value, so both must be set on the request; a null
            // Skip or Take throws InvalidOperationException.
            var queryResult = await queryable.OrderBy(x => x.Name).Skip(request.Skip.Value).Take(request.Take.Value).ToCollectionAsync(true, cancellationToken);
            return new ResultSuccess<ICollection<Well>>(queryResult);
        }
    }
}
