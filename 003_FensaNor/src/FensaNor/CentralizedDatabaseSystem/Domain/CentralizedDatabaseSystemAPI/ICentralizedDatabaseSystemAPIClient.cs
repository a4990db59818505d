/*
 * Declares the calls that CentralizedDatabaseSystemAPIClient implements, each returning the
 * service's JSON already read into a model type. A non-success answer reaches the caller as
 * ApiException. Most calls return the service's Task model, whose Status, IsCompletedSuccessfully
 * and Exception tell how the server-side work ended. Only the validation update answers with a
 * bool.
 */
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI
{
    /// <summary>
    /// The central database service's REST calls that CentralizedDatabaseSystemService makes: well
    /// test averages and validation, Prosper model matching and updating, well names, the daily
    /// HIP fiscal metering report actions and the Uniformance historian.
    /// </summary>
    public interface ICentralizedDatabaseSystemAPIClient
    {
        /// <summary>
        /// Returns one DailyRawWellTest averaged from startTime to endTime on the calendar day of
        /// date.
        /// </summary>
        System.Threading.Tasks.Task<DailyRawWellTest> WellTestValidationData_CalculateWellTestAverageDataAsync(string wellName, string wellTestName, DateTime date, TimeSpan startTime, TimeSpan endTime);

        System.Threading.Tasks.Task<bool> WellTestValidationData_UpdateWellTestValidationDataAsync(UpdateActionEnum action, IEnumerable<long> wellTestValidationIds);

        System.Threading.Tasks.Task<Task> ProsperData_PostMatchGasDataAsync(DailyRawWellTest dailyRawWellTest);

        System.Threading.Tasks.Task<Task> ProsperData_PostMatchBUGasDataAsync(DailyRawWellTest dailyRawWellTest);

        System.Threading.Tasks.Task<Task> ProsperData_PostMatchOilDataAsync(DailyRawWellTest dailyRawWellTest);

        /// <summary>
        /// id goes in the query string and the test goes in the body.
        /// </summary>
        System.Threading.Tasks.Task<Task> ProsperData_PostUpdateGasDataAsync(long id, DailyRawWellTest dailyRawWellTest);

        System.Threading.Tasks.Task<Task> ProsperData_PostUpdateOilDataAsync(long id, DailyRawWellTest dailyRawWellTest);

        System.Threading.Tasks.Task<Task> DailyWellTest_UpdateWellNameAsync(UpdateWellTestName updateWellTestName);

        System.Threading.Tasks.Task<ICollection<string>> DailyWellTest_GetWellNamesAsync();

        /// <summary>
        /// reportDate is sent with its full offset, so the same day at another offset is a
        /// different value.
        /// </summary>
        System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_RevertDataToOriginalValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_TransferCalculatedStationDataToStationAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_ZerorizeValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section);

        /// <summary>
        /// Each nullable argument is left out of the request when null.
        /// </summary>
        System.Threading.Tasks.Task<ICollection<UniformanceResponse>> Uniformance_Post5Async(string tagName, DateTimeOffset? startDate, DateTimeOffset? endDate, ReductionData? reductionData, bool? isRawdata, long? sampleInterval, IEnumerable<KeyValuePairOfStringAndString> requestHeaders);
    }
}
