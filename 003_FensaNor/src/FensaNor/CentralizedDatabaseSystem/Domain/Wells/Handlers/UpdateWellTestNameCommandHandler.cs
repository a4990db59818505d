/*
 * Asks the centralized database system service to update the well test name for a well and date.
 * It turns the returned API task object into a ResultError or a ResultSuccess.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using MediatR;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Wells.Handlers
{
    public class UpdateWellTestNameCommandHandler : IRequestHandler<UpdateWellTestNameCommand, Result>
    {
        private readonly ICentralizedDatabaseSystemService centralizedDatabaseSystemService;

        public UpdateWellTestNameCommandHandler(ICentralizedDatabaseSystemService centralizedDatabaseSystemService)
        {
            this.centralizedDatabaseSystemService = centralizedDatabaseSystemService;
        }

        public async Task<Result> Handle(UpdateWellTestNameCommand request, CancellationToken cancellationToken)
        {
            // This stays null when the call throws an ApiException with status 200, and a null
            // value leads to success below.
            CentralizedDatabaseSystemAPI.Task result = null;
            try
            {
                result = await centralizedDatabaseSystemService.UpdateWellTestNameAsync(new UpdateWellTestName
                {
                    WellName = request.WellName,
                    Date = request.Date,
                });
            }
            catch (ApiException ex)
            {
                // Any other status code is rethrown with its original stack.
                if (ex.StatusCode != 200)
                    throw;
            }

            // For example, a returned task that did not complete successfully yields a ResultError
            // with its exception message, while a null result or a successfully completed one
            // yields ResultSuccess.
            if (result != null && !result.IsCompletedSuccessfully)
            {
                return new ResultError(result.Exception.Message);
            }
            else
            {
                return new ResultSuccess();
            }
        }
    }
}
