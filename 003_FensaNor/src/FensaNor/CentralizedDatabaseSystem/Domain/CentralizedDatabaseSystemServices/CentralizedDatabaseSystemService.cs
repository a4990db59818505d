/*
 * Passes requests from the domain layer to two injected clients without changing them. Property
 * patches go to the OData client, and every other call goes to the API client, with command and
 * query objects unpacked into that client's arguments. The class keeps no state besides the two
 * clients, set once in the constructor. It adds no validation, caching or error handling, so
 * results and exceptions come straight from the clients. Methods can be called in any order, and
 * each makes one client call.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
    public class CentralizedDatabaseSystemService : ICentralizedDatabaseSystemService
    {
        private readonly ICentralizedDatabaseSystemODataClient centralizedDatabaseSystemODataClient;
        private readonly Domain.CentralizedDatabaseSystemAPI.ICentralizedDatabaseSystemAPIClient centralizedDatabaseSystemAPIClient;

        public CentralizedDatabaseSystemService(
            ICentralizedDatabaseSystemODataClient centralizedDatabaseSystemODataClient,
            Domain.CentralizedDatabaseSystemAPI.ICentralizedDatabaseSystemAPIClient centralizedDatabaseSystemAPIClient)
        {
            this.centralizedDatabaseSystemODataClient = centralizedDatabaseSystemODataClient;
            this.centralizedDatabaseSystemAPIClient = centralizedDatabaseSystemAPIClient;
        }
        /// <summary>
        /// Sends the deltas as a patch for the entity identified by id and type name; the bool
        /// comes from the OData client.
        /// </summary>
        public Task<bool> UpdatePropertyAsync(object id, string typeName, IDictionary<string, object> deltas)
        {
            return centralizedDatabaseSystemODataClient.PatchAsync(id, typeName, deltas);
        }
        /// <summary>
        /// Unpacks the query's well name, test name, date and time window into the averaging call,
        /// returning the daily raw well test it computes.
        /// </summary>
        public Task<DailyRawWellTest> RawWellTestCalculateAverageDataAsync(RawWellTestCalculateAverageDataQuery request)
        {
            return centralizedDatabaseSystemAPIClient.WellTestValidationData_CalculateWellTestAverageDataAsync(request.WellName, request.WellTestName, request.Date, request.StartTime, request.EndTime);
        }

        /// <summary>
        /// Applies the command's action to the listed well test validation ids in one call.
        /// </summary>
        public Task<bool> UpdateWellTestValdationDataActionAsync(WellTestValidationUpdateCommand request)
        {
            return centralizedDatabaseSystemAPIClient.WellTestValidationData_UpdateWellTestValidationDataAsync(request.Action, request.wellTestValidationIds);
        }

        /// <summary>
        /// The match methods differ only in the endpoint they call (gas, BU gas or oil), and each
        /// is given the command's daily raw well test.
        /// </summary>
        public Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchGasDataAsync(ProsperMatchDataCommand request)
        {
            return centralizedDatabaseSystemAPIClient.ProsperData_PostMatchGasDataAsync(request.DailyRawWellTest);
        }

        public Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchBUGasDataAsync(ProsperMatchDataCommand request)
        {
            return centralizedDatabaseSystemAPIClient.ProsperData_PostMatchBUGasDataAsync(request.DailyRawWellTest);
        }

        public Task<CentralizedDatabaseSystemAPI.Task> ProsperMatchOilDataAsync(ProsperMatchDataCommand request)
        {
            return centralizedDatabaseSystemAPIClient.ProsperData_PostMatchOilDataAsync(request.DailyRawWellTest);
        }

        /// <summary>
        /// Unlike the match calls, the update calls also pass the command's Id alongside the daily
        /// raw well test.
        /// </summary>
        public Task<CentralizedDatabaseSystemAPI.Task> ProsperUpdateGasDataAsync(ProsperUpdateDataCommand request)
        {
            return centralizedDatabaseSystemAPIClient.ProsperData_PostUpdateGasDataAsync(request.Id, request.DailyRawWellTest);
        }
        public Task<CentralizedDatabaseSystemAPI.Task> ProsperUpdateOilDataAsync(ProsperUpdateDataCommand request)
        {
            return centralizedDatabaseSystemAPIClient.ProsperData_PostUpdateOilDataAsync(request.Id, request.DailyRawWellTest);
        }

        public Task<CentralizedDatabaseSystemAPI.Task> UpdateWellTestNameAsync(UpdateWellTestName updateWellTestName)
        {
            return centralizedDatabaseSystemAPIClient.DailyWellTest_UpdateWellNameAsync(updateWellTestName);
        }

        public Task<ICollection<string>> GetDistinctWellNameAsync()
        {
            return centralizedDatabaseSystemAPIClient.DailyWellTest_GetWellNamesAsync();
        }

        /// <summary>
        /// The three report methods below share one signature and forward the report date and
        /// section unchanged to their matching endpoints.
        /// </summary>
        public Task<CentralizedDatabaseSystemAPI.Task> RevertDataToOriginalValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section)
        {
            return centralizedDatabaseSystemAPIClient.DailyHIPFiscalMeteringReport_RevertDataToOriginalValueAsync(reportDate, section);
        }

        public Task<CentralizedDatabaseSystemAPI.Task> TransferCalculatedStationDataToStationAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section)
        {
            return centralizedDatabaseSystemAPIClient.DailyHIPFiscalMeteringReport_TransferCalculatedStationDataToStationAsync(reportDate, section);
        }

        public Task<CentralizedDatabaseSystemAPI.Task> ZerorizeValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section)
        {
            return centralizedDatabaseSystemAPIClient.DailyHIPFiscalMeteringReport_ZerorizeValueAsync(reportDate, section);
        }

        /// <summary>
        /// Optional filters default to null and are passed through as given.
        /// </summary>
        public Task<ICollection<UniformanceResponse>> GetUniformanceDataAsync(string tagName, DateTimeOffset? startDate, DateTimeOffset? endDate, ReductionData? reductionData = null, bool? isRawdata = null, long? sampleInterval = null, IEnumerable<KeyValuePairOfStringAndString> requestHeaders = null)
        {
            // A null header list is replaced by an empty one, so the client always receives a
            // collection, empty when the caller gave none.
            if(requestHeaders == null)
            {
                requestHeaders = new List<KeyValuePairOfStringAndString>();
            }

            return centralizedDatabaseSystemAPIClient.Uniformance_Post5Async(tagName, startDate, endDate, reductionData, isRawdata, sampleInterval, requestHeaders);
        }
    }
}
