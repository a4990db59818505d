/*
 * A MediatR request for stream densitometer events, answered with a Result holding a collection of
 * them. It carries Radzen filter and sort descriptors, optional Skip and Top counts, an optional
 * date window, an optional acknowledgement status and an optional function from one event
 * IQueryable to another. Every member is a plain settable property.
 */
using MediatR;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries
{
    public class StreamDensitometerEventQuery : IRequest<Result<ICollection<StreamDensitometerEvent>>>
    {
        public IEnumerable<FilterDescriptor> FilterDescriptors
        {
            get;
            set;
        }
        public int? Skip
        {
            get;
            set;
        }
        public int? Top
        {
            get;
            set;
        }
        public IEnumerable<SortDescriptor> SortDescriptors
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as true, so a caller must set it to false to turn it off.
        /// </summary>
        public bool IncludeCount
        {
            get;
            set;
        } = true;
        public DateTime? FromDate
        {
            get;
            set;
        }
        public DateTime? ToDate
        {
            get;
            set;
        }
        public AcknowledgementStatus? AcknowledgementStatus
        {
            get;
            set;
        }
        /// <summary>
        /// Stays null unless set; it maps a query of events to a query of the same element type.
        /// </summary>
        public Func<IQueryable<StreamDensitometerEvent>, IQueryable<StreamDensitometerEvent>> Delegate
        {
            get;
            set;
        }
    }
}
