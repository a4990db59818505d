/*
 * Sends a Prosper match request for a raw well test to the centralized database system service. It
 * picks the oil, BU gas or general gas call from the test's well name and returns nothing to the
 * caller.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;
using Task = System.Threading.Tasks.Task;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class ProsperMatchDataCommandHandler : IRequestHandler<ProsperMatchDataCommand>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;
        public ProsperMatchDataCommandHandler(ICentralizedDatabaseSystemService cdsService)
        {
            centralizedDatabaseSystemService = cdsService;
        }

        public async Task Handle(ProsperMatchDataCommand request, CancellationToken cancellationToken)
        {
            // Only an ApiException with status code 200 is swallowed; other status codes and other
            // exceptions leave Handle.
            try
            {
                // Names are compared exactly and case-sensitively. HL-11 and LA-2RD go to the oil
                // call, BU-1ST1 and BU-3 go to the BU gas call, and any other name, including a
                // null one, goes to the gas call.
                if (request.DailyRawWellTest.WellName == "HL-11" || request.DailyRawWellTest.WellName == "LA-2RD")
                    await centralizedDatabaseSystemService.ProsperMatchOilDataAsync(request);
                else if (request.DailyRawWellTest.WellName == "BU-1ST1" || request.DailyRawWellTest.WellName == "BU-3")
                    await centralizedDatabaseSystemService.ProsperMatchBUGasDataAsync(request);
                else
                    await centralizedDatabaseSystemService.ProsperMatchGasDataAsync(request);
            }
            catch (ApiException ex) when (ex.StatusCode == 200)
            {
                // Ignore this exception as it indicates that the request was successful.
            }

        }
    }
}
