/*
 * Sends a Prosper update request for a raw well test to the centralized database system service.
 * It uses the oil call for two named wells and the gas call for all others.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;
using Task = System.Threading.Tasks.Task;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class ProsperUpdateDataCommandHandler : IRequestHandler<ProsperUpdateDataCommand>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;
        public ProsperUpdateDataCommandHandler(ICentralizedDatabaseSystemService cdsService)
        {
            centralizedDatabaseSystemService = cdsService;
        }


        public async Task Handle(ProsperUpdateDataCommand request, CancellationToken cancellationToken)
        {
            // An ApiException whose status code is 200 is treated as completion; any other failure
            // propagates.
            try
            {
                // Unlike the match handler, BU-1ST1 and BU-3 have no separate branch here, so they
                // fall through to the gas update.
                if (request.DailyRawWellTest.WellName == "HL-11" || request.DailyRawWellTest.WellName == "LA-2RD")
                    await centralizedDatabaseSystemService.ProsperUpdateOilDataAsync(request);
                else
                    await centralizedDatabaseSystemService.ProsperUpdateGasDataAsync(request);
            }
            catch (ApiException ex) when (ex.StatusCode == 200)
            {
                // Ignore this exception as it indicates that the request was successful.
            }
        }
    }
}
