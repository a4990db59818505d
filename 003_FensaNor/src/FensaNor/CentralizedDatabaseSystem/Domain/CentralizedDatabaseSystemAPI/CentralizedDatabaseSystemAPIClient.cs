/*
 * Sends each central database REST call as one HTTP request through SendAsync. SendAsync
 * serializes an optional body as JSON, keeps the response text in ApiException on failure, and
 * otherwise reads the response JSON into the requested type. Arguments go into the query string:
 * strings percent-escaped, DateTimeOffsets in round-trip form, dates as yyyy-MM-dd, times in the
 * invariant "c" format and enums by member name. The paths are relative, so the injected
 * HttpClient needs a BaseAddress.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Json;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI
{
    /// <summary>
    /// The central database service's REST calls, relative to the typed HttpClient's BaseAddress
    /// (api/{Controller}/{Action}). A non-success status throws ApiException with that status.
    /// </summary>
    public class CentralizedDatabaseSystemAPIClient : ICentralizedDatabaseSystemAPIClient
    {
        /// <summary>
        /// Supplied from outside and never disposed here, so every call shares it.
        /// </summary>
        private readonly HttpClient httpClient;

        public CentralizedDatabaseSystemAPIClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// The "c" format writes eight and a half hours as 08:30:00 and a span over a day as
        /// 1.02:00:00, while yyyy-MM-dd sends only the date part.
        /// </summary>
        public System.Threading.Tasks.Task<DailyRawWellTest> WellTestValidationData_CalculateWellTestAverageDataAsync(string wellName, string wellTestName, DateTime date, TimeSpan startTime, TimeSpan endTime) =>
            SendAsync<DailyRawWellTest>(HttpMethod.Get, $"api/WellTestValidationData/CalculateWellTestAverageData?wellName={Escape(wellName)}&wellTestName={Escape(wellTestName)}&date={date:yyyy-MM-dd}&startTime={startTime:c}&endTime={endTime:c}");

        /// <summary>
        /// The ids go as a JSON array body and the action goes by name, e.g. action=Reject. The
        /// service's JSON answer is read as a bool.
        /// </summary>
        public System.Threading.Tasks.Task<bool> WellTestValidationData_UpdateWellTestValidationDataAsync(UpdateActionEnum action, IEnumerable<long> wellTestValidationIds) =>
            SendAsync<bool>(HttpMethod.Post, $"api/WellTestValidationData/UpdateWellTestValidationData?action={action}", wellTestValidationIds);

        /// <summary>
        /// Task here is this namespace's model class, which hides System.Threading.Tasks.Task, so
        /// the async type is written out in full.
        /// </summary>
        public System.Threading.Tasks.Task<Task> ProsperData_PostMatchGasDataAsync(DailyRawWellTest dailyRawWellTest) =>
            SendAsync<Task>(HttpMethod.Post, "api/ProsperData/MatchGasData", dailyRawWellTest);

        public System.Threading.Tasks.Task<Task> ProsperData_PostMatchBUGasDataAsync(DailyRawWellTest dailyRawWellTest) =>
            SendAsync<Task>(HttpMethod.Post, "api/ProsperData/MatchBUGasData", dailyRawWellTest);

        public System.Threading.Tasks.Task<Task> ProsperData_PostMatchOilDataAsync(DailyRawWellTest dailyRawWellTest) =>
            SendAsync<Task>(HttpMethod.Post, "api/ProsperData/MatchOilData", dailyRawWellTest);

        /// <summary>
        /// id goes in the query string and the test goes in the JSON body.
        /// </summary>
        public System.Threading.Tasks.Task<Task> ProsperData_PostUpdateGasDataAsync(long id, DailyRawWellTest dailyRawWellTest) =>
            SendAsync<Task>(HttpMethod.Post, $"api/ProsperData/UpdateGasData?id={id}", dailyRawWellTest);

        public System.Threading.Tasks.Task<Task> ProsperData_PostUpdateOilDataAsync(long id, DailyRawWellTest dailyRawWellTest) =>
            SendAsync<Task>(HttpMethod.Post, $"api/ProsperData/UpdateOilData?id={id}", dailyRawWellTest);

        public System.Threading.Tasks.Task<Task> DailyWellTest_UpdateWellNameAsync(UpdateWellTestName updateWellTestName) =>
            SendAsync<Task>(HttpMethod.Post, "api/DailyWellTest/UpdateWellName", updateWellTestName);

        public System.Threading.Tasks.Task<ICollection<string>> DailyWellTest_GetWellNamesAsync() =>
            SendAsync<ICollection<string>>(HttpMethod.Get, "api/DailyWellTest/WellNames");

        /// <summary>
        /// The section goes by name, e.g. section=DailyGasMetering, and reportDate goes in
        /// round-trip form.
        /// </summary>
        public System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_RevertDataToOriginalValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section) =>
            SendAsync<Task>(HttpMethod.Post, $"api/DailyHIPFiscalMeteringReport/RevertDataToOriginalValue?reportDate={Escape(reportDate)}&section={section}");

        public System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_TransferCalculatedStationDataToStationAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section) =>
            SendAsync<Task>(HttpMethod.Post, $"api/DailyHIPFiscalMeteringReport/TransferCalculatedStationDataToStation?reportDate={Escape(reportDate)}&section={section}");

        public System.Threading.Tasks.Task<Task> DailyHIPFiscalMeteringReport_ZerorizeValueAsync(DateTimeOffset reportDate, DailyHIPFiscalMeteringReportSection section) =>
            SendAsync<Task>(HttpMethod.Post, $"api/DailyHIPFiscalMeteringReport/ZerorizeValue?reportDate={Escape(reportDate)}&section={section}");

        /// <summary>
        /// POST api/Uniformance with the request headers as the body; null arguments are left out
        /// of the query.
        /// </summary>
        public System.Threading.Tasks.Task<ICollection<UniformanceResponse>> Uniformance_Post5Async(string tagName, DateTimeOffset? startDate, DateTimeOffset? endDate, ReductionData? reductionData, bool? isRawdata, long? sampleInterval, IEnumerable<KeyValuePairOfStringAndString> requestHeaders)
        {
            // tagName is always sent, as an empty value when null, and every other argument is
            // appended only when it has a value.
            var query = $"api/Uniformance?tagName={Escape(tagName)}";
            query += startDate is { } start ? $"&startDate={Escape(start)}" : "";
            query += endDate is { } end ? $"&endDate={Escape(end)}" : "";
            query += reductionData is { } reduction ? $"&reductionData={reduction}" : "";
            // A bool formats as True or False.
            query += isRawdata is { } raw ? $"&isRawdata={raw}" : "";
            query += sampleInterval is { } interval ? $"&sampleInterval={interval}" : "";
            // The request headers travel as the JSON body, not as HTTP headers.
            return SendAsync<ICollection<UniformanceResponse>>(HttpMethod.Post, query, requestHeaders);
        }

        private async System.Threading.Tasks.Task<T> SendAsync<T>(HttpMethod method, string uri, object body = null)
        {
            // JsonContent.Create uses the System.Text.Json web defaults, so property names go
            // camel-cased. With no body, the request has no content at all.
            using var request = new HttpRequestMessage(method, uri) { Content = body is null ? null : JsonContent.Create(body) };
            using var response = await httpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode)
            {
                // The status and the raw text are read before the throw, so ApiException still
                // holds them after the response is disposed.
                throw new ApiException($"The HTTP status code of the response was not expected ({(int)response.StatusCode}).", (int)response.StatusCode, await response.Content.ReadAsStringAsync());
            }

            // Also uses the web defaults, so property names match case-insensitively.
            return await response.Content.ReadFromJsonAsync<T>();
        }

        /// <summary>
        /// A null string becomes an empty query value rather than throwing.
        /// </summary>
        private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);

        /// <summary>
        /// The round-trip "o" form keeps the full offset, and escaping turns its + into %2B, which
        /// would otherwise decode as a space.
        /// </summary>
        private static string Escape(DateTimeOffset value) => Uri.EscapeDataString(value.ToString("o", CultureInfo.InvariantCulture));
    }
}
