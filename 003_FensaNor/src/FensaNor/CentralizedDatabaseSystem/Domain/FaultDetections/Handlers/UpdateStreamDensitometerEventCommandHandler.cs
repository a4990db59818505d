using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;

namespace FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Handlers
{
    /// <summary>
    /// Handler for processing the UpdateStreamDensitometerEventCommand.
    /// </summary>
    public class UpdateStreamDensitometerEventCommandHandler : IRequestHandler<UpdateStreamDensitometerEventCommand, Result<StreamDensitometerEvent>>
    {
        /// <summary>
        /// The field is typed to the narrower IGenericService, while the constructor takes the
        /// unit-of-work-bound service and stores it here.
        /// </summary>
        private readonly IGenericService<StreamDensitometerEvent> streamDensitometerEventService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateStreamDensitometerEventCommandHandler"/> class.
        /// </summary>
        /// <param name="genericService">The service to manage generic database operations.</param>
        public UpdateStreamDensitometerEventCommandHandler(IUnitGenericService<StreamDensitometerEvent, ICentralizedDatabaseSystemUnitOfWork> genericService)
        {
            streamDensitometerEventService = genericService;
        }

        /// <summary>
        /// Processes the UpdateStreamDensitometerEventCommand.
        /// </summary>
        /// <param name="request">The command to handle.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>A result containing the updated stream data.</returns>
        public async Task<Result<StreamDensitometerEvent>> Handle(UpdateStreamDensitometerEventCommand request, CancellationToken cancellationToken)
        {
            // A null event has no Id to update by, so it is reported as an error result instead of
            // throwing.
            if (request.StreamDensitometerEvent is null)
            {
                return new ResultError<StreamDensitometerEvent>("StreamDensitometerEvent is null.");
            }

            // The command's event is replaced with whatever UpdateAsync returns, so the result
            // carries the service's version and not the object the caller sent.
            request.StreamDensitometerEvent = await streamDensitometerEventService.UpdateAsync(request.StreamDensitometerEvent, request.StreamDensitometerEvent.Id);

            return new ResultSuccess<StreamDensitometerEvent>(request.StreamDensitometerEvent);
        }
    }
}
