/*
 * Carries the predicate that the count handler passes to the service as its one filter.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries
{
    /// <summary>
    /// The number of condensate metering events that match the predicate.
    /// </summary>
    public class CondensateMeteringEventCountQuery : IRequest<Result<int>>
    {
        public CondensateMeteringEventCountQuery(Expression<Func<CondensateMeteringEvent, bool>> predicate)
        {
            Predicate = predicate;
        }

        /// <summary>
        /// Kept as an expression tree, set once in the constructor and read-only afterwards.
        /// </summary>
        public Expression<Func<CondensateMeteringEvent, bool>> Predicate { get; }
    }
}
