/*
 * Answers a MediatR query for gas chromatography anomaly events by composing a query over the
 * generic service's source and returning the materialised collection wrapped in a success result.
 * A caller-supplied delegate, when present, shapes the whole query; otherwise fixed date-range and
 * acknowledgement filters are applied, then generic filter, paging and sort descriptors.
 */
using Brinotro.Core.Domain.Extensions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Microsoft.OData.Edm;
using Brinotro.Core.Domain.Services;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers;

public class GasChromatographyAnomalyEventQueryHandler
            : IRequestHandler<GasChromatographyAnomalyEventQuery, Result<ICollection<GasChromatographyAnomalyEvent>>>
{
    private readonly IGenericService<GasChromatographyAnomalyEvent> gasChromatographyAnomalyEventService;

    public GasChromatographyAnomalyEventQueryHandler(IUnitGenericService<GasChromatographyAnomalyEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
    {
        gasChromatographyAnomalyEventService = genericService;
    }

    public async Task<Result<ICollection<GasChromatographyAnomalyEvent>>> Handle(GasChromatographyAnomalyEventQuery request, CancellationToken cancellationToken)
    {
        var entity = gasChromatographyAnomalyEventService.Get();

        // A delegate replaces all other request criteria: the date range, status, filter, paging
        // and sort fields are ignored on this path.
        if (request.Delegate != null)
        {
            entity = request.Delegate(entity);

            return new ResultSuccess<ICollection<GasChromatographyAnomalyEvent>>(await entity.ToCollectionAsync(request.IncludeCount, cancellationToken));
        }

        // The date filter applies only when both bounds are given; a single bound alone is
        // ignored.
        if (request.FromDate.HasValue && request.ToDate.HasValue)
        {
            // Only year, month and day are kept, so both bounds are inclusive whole days
            // regardless of any time component.
            var startDate = new Date(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
            var endDate = new Date(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);

            entity = entity.Where(x => x.Date >= startDate);
            entity = entity.Where(x => x.Date <= endDate);
        }

        if (request.AcknowledgementStatus.HasValue)
        {
            entity = entity.Where(x => x.AcknowledgementStatus == request.AcknowledgementStatus);
        }

        // Descriptors, skip/top and sorting are applied after the fixed filters.
        return new ResultSuccess<ICollection<GasChromatographyAnomalyEvent>>(await entity.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors).ToCollectionAsync(request.IncludeCount, cancellationToken));
    }
}
