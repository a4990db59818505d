/*
 * Serves a MediatR query for stream densitometer events by shaping the query taken from the
 * generic service and returning it as a success result. A delegate on the request takes over all
 * shaping. Without one, the handler narrows by date and acknowledgement status, then applies
 * descriptor filters, paging and sorting before materializing.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using MediatR;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers;

public class StreamDensitometerEventQueryHandler :
    IRequestHandler<StreamDensitometerEventQuery, Result<ICollection<StreamDensitometerEvent>>>
{
    private readonly IGenericService<StreamDensitometerEvent> streamDensitometerEventService;

    public StreamDensitometerEventQueryHandler(IUnitGenericService<StreamDensitometerEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
    {
        this.streamDensitometerEventService = genericService;
    }

    public async Task<Result<ICollection<StreamDensitometerEvent>>> Handle(StreamDensitometerEventQuery request, CancellationToken cancellationToken)
    {
        var query = streamDensitometerEventService.Get();

        if (request.Delegate is not null)
        {
            // The query returns early here, so none of the request's date, status, descriptor or
            // paging fields reach the query when a delegate is supplied.
            query = request.Delegate.Invoke(query);
            return new ResultSuccess<ICollection<StreamDensitometerEvent>>(await query.ToCollectionAsync(request.IncludeCount, cancellationToken));
        }

        // The filter needs both FromDate and ToDate, and a single bound is ignored. Only year,
        // month and day are kept from each bound, and both comparisons are inclusive, so a range
        // whose ends match returns one day's events.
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

        // AppendQuery runs after the date and status filters, so Skip and Top page through
        // matching events only.
        return new ResultSuccess<ICollection<StreamDensitometerEvent>>(await query.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors)
            .ToCollectionAsync(request.IncludeCount, cancellationToken));
    }
}
