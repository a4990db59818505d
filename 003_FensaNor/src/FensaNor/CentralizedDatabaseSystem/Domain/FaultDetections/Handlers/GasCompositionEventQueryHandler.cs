/*
 * Answers a MediatR query for gas composition events and wraps the materialized list in a success
 * result. When the request carries a delegate, that delegate alone shapes the query. Otherwise an
 * inclusive date range and an acknowledgement status filter are applied, followed by descriptor
 * filters, skip, top and sort.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers;

public class GasCompositionEventQueryHandler :
    IRequestHandler<GasCompositionEventQuery, Result<ICollection<GasCompositionEvent>>>
{
    private readonly IGenericService<GasCompositionEvent> gasCompositionEventService;

    public GasCompositionEventQueryHandler(IUnitGenericService<GasCompositionEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
    {
        this.gasCompositionEventService = genericService;
    }

    public async Task<Result<ICollection<GasCompositionEvent>>> Handle(GasCompositionEventQuery request, CancellationToken cancellationToken)
    {
        var query = gasCompositionEventService.Get();

        if (request.Delegate is not null)
        {
            // The delegate receives the unfiltered query, so on this path FromDate, ToDate,
            // AcknowledgementStatus, the filter and sort descriptors, Skip and Top are all
            // ignored.
            query = request.Delegate.Invoke(query);
            return new ResultSuccess<ICollection<GasCompositionEvent>>(await query.ToCollectionAsync(request.IncludeCount, cancellationToken));
        }

        // The range applies only when both ends are set, so a lone FromDate or ToDate filters
        // nothing. Each end is reduced to year, month and day, and both bounds are inclusive, so
        // equal ends select a single day.
        if (request.FromDate is not null && request.ToDate is not null)
        {
            var startDate = new Date(request.FromDate.Value.Year,
                request.FromDate.Value.Month,
                request.FromDate.Value.Day);

            var endDate = new Date(request.ToDate.Value.Year,
                request.ToDate.Value.Month,
                request.ToDate.Value.Day);
            query = query.Where(x => x.Date >= startDate).Where(x => x.Date <= endDate);
        }
        if (request.AcknowledgementStatus is not null) query = query.Where(x => x.AcknowledgementStatus == request.AcknowledgementStatus);

        // Skip and Top run on the already filtered query, so they count only matching events.
        return new ResultSuccess<ICollection<GasCompositionEvent>>(await query.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors)
            .ToCollectionAsync(request.IncludeCount, cancellationToken));
    }
}
