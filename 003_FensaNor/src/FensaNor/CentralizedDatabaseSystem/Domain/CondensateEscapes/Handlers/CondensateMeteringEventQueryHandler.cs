/*
 * Answers a condensate metering event query with one page of events read through the unit-of-work
 * generic service. Handle starts from the service's full queryable and narrows it to a whole-day
 * date range when both bounds are given. AppendAcknowledgementFilter then adds a status filter
 * taken from the request's "Acknowledgement" filter descriptor. After that, AppendQuery applies
 * the request's filter descriptors, skip, top and sort descriptors. The query runs asynchronously
 * into a collection wrapped in a success result.
 */
using Brinotro.Core.Domain.Extensions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using Microsoft.OData.Edm;
using System.Linq;
using System.Linq.Dynamic.Core;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Handlers
{
    public class CondensateMeteringEventQueryHandler : IRequestHandler<CondensateMeteringEventQuery, Result<ICollection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent>>>
    {
        private readonly Brinotro.Core.Domain.Services.IGenericService<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent> condensateMeteringEventService;

        public CondensateMeteringEventQueryHandler(Brinotro.Core.Domain.Services.IUnitGenericService<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            condensateMeteringEventService = genericService;
        }

        public async Task<Result<ICollection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent>>> Handle(CondensateMeteringEventQuery request, CancellationToken cancellationToken)
        {
            var query = this.condensateMeteringEventService.Get();

            // The date range applies only when both bounds are present; a request with just one
            // bound gets no date filter at all.
            if (request.FromDate != null && request.ToDate != null)
            {
                // Building Date values drops the time of day, so the bounds compare as calendar
                // dates: a ToDate of 5 March 23:59 still includes every event dated 5 March.
                var startDate = new Microsoft.OData.Edm.Date(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day);
                var endDate = new Microsoft.OData.Edm.Date(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day);
                query = query.Where(x => x.Date >= startDate && x.Date <= endDate);
            }

            // This runs before AppendQuery, so skip and top count rows of the status-filtered set,
            // not of all events in the range.
            query = AppendAcknowledgementFilter(query, request);

            var collection = await query.AppendQuery(request.FilterDescriptors, request.Skip, request.Top, request.SortDescriptors).ToCollectionAsync(true, cancellationToken);

            return new ResultSuccess<ICollection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent>>(collection);
        }

        private IQueryable<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent> AppendAcknowledgementFilter(IQueryable<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes.CondensateMeteringEvent> query, CondensateMeteringEventQuery request)
        {
            // Only the first descriptor whose Property is exactly "Acknowledgement" is used. The
            // descriptor is not removed from FilterDescriptors, which AppendQuery also receives.
            var acknowledgementFilterDescriptor = request.FilterDescriptors.Where(fd => fd.Property == "Acknowledgement").FirstOrDefault();

            var acknowledgementStatuses = new List<AcknowledgementStatus>();
            if (acknowledgementFilterDescriptor != null)
            {
                if (acknowledgementFilterDescriptor.FilterValue != null)
                {
                    // A filter value that cannot be unboxed to AcknowledgementStatus throws
                    // InvalidCastException here.
                    acknowledgementStatuses.Add((AcknowledgementStatus)acknowledgementFilterDescriptor.FilterValue);
                }
                if (acknowledgementFilterDescriptor.SecondFilterValue != null)
                {
                    acknowledgementStatuses.Add((AcknowledgementStatus)acknowledgementFilterDescriptor.SecondFilterValue);
                }

                // With no values the query stays unfiltered. One value gives an equality test, and
                // two values give an OR that matches an event with either status.
                if (acknowledgementStatuses.Any())
                {
                    if (acknowledgementStatuses.Count == 1)
                    {
                        query = query.Where(x => x.Acknowledgement == acknowledgementStatuses[0]);
                    }
                    else if (acknowledgementStatuses.Count == 2)
                    {
                        query = query.Where(x => x.Acknowledgement == acknowledgementStatuses[0] || x.Acknowledgement == acknowledgementStatuses[1]);
                    }
                }
            }

            return query;
        }
    }
}
