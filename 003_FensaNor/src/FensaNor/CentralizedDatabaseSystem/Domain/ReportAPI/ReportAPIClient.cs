/*
 * Each public generate or export method builds a route relative to the client's BaseAddress,
 * percent-encodes its query values through Escape, and hands the route and body to PostAsync.
 * PostAsync sends the body as JSON, turns a non-success status into an exception and reads the
 * returned id. Overloads without a token pass CancellationToken.None to their token-taking twin,
 * so only the twin holds the route. The first three methods take the CentralizedDatabaseSystem
 * OData types, while the later ones take this namespace's own model types for the same routes.
 * Every receipt method throws without sending anything.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;

/// <summary>
/// The report API's calls, relative to the typed HttpClient's BaseAddress: each report is posted as
/// JSON and answered with the id of the file made from it. A non-success status throws
/// HttpRequestException. The receipt calls are not made by this program (receipts are read
/// through the Report OData service).
/// </summary>
public class ReportAPIClient : IReportAPIClient
{
    /// <summary>
    /// The one client used for every call; nothing per request is stored on it, and since every
    /// route is relative its BaseAddress has to be set.
    /// </summary>
    private readonly HttpClient httpClient;

    public ReportAPIClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    /// <summary>
    /// Posts to the same route as CombinedDailyReportReport_GenerateAsync, but sends only
    /// templateFile and no fileName.
    /// </summary>
    public Task<System.Guid> GenerateCombinedDailyReportAsync(string templateFile, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports.CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken) => PostAsync($"api/CombinedDailyReportReport/Generate?templateFile={Escape(templateFile)}", combinedDailyReport, cancellationToken);

    /// <summary>
    /// The query key here is spelled "filename", the same as in
    /// DailyProductionOperationsReport_GenerateAsync.
    /// </summary>
    public Task<System.Guid> GenerateDailyProductionOperationsReportAsync(string templateFile, string filename, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports.DailyProductionOperationsReport dailyProductionOperationsReport, CancellationToken cancellationToken) => PostAsync($"api/DailyProductionOperationsReport/Generate?templateFile={Escape(templateFile)}&filename={Escape(filename)}", dailyProductionOperationsReport, cancellationToken);

    /// <summary>
    /// Same route and query as PEReport_GenerateAsync; only the body type differs.
    /// </summary>
    public Task<System.Guid> GeneratePEReportAsync(string templateFile, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport peReport, CancellationToken cancellationToken) => PostAsync($"api/PEReport/Generate?templateFile={Escape(templateFile)}", peReport, cancellationToken);

    /// <summary>
    /// These receipt overloads throw NotSupportedException as soon as they are called, before any
    /// Task exists, so the caller gets the exception at the call itself.
    /// </summary>
    public Task ReportReceipt_GetAsync() => throw new NotSupportedException();

    public Task ReportReceipt_GetAsync(CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_PostAsync(ReportReceipt entity) => throw new NotSupportedException();

    public Task ReportReceipt_PostAsync(ReportReceipt entity, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_DeleteAsync(System.Nullable<long> key) => throw new NotSupportedException();

    public Task ReportReceipt_DeleteAsync(System.Nullable<long> key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_PutAsync(System.Nullable<long> key, string prefer, ReportReceipt update) => throw new NotSupportedException();

    public Task ReportReceipt_PutAsync(System.Nullable<long> key, string prefer, ReportReceipt update, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_PatchAsync(System.Nullable<long> key, string prefer, DeltaOfReportReceipt delta) => throw new NotSupportedException();

    public Task ReportReceipt_PatchAsync(System.Nullable<long> key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Get2Async() => throw new NotSupportedException();

    public Task ReportReceipt_Get2Async(CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Post2Async(ReportReceipt entity) => throw new NotSupportedException();

    public Task ReportReceipt_Post2Async(ReportReceipt entity, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Get3Async() => throw new NotSupportedException();

    public Task ReportReceipt_Get3Async(CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Get4Async(System.Nullable<long> key) => throw new NotSupportedException();

    public Task ReportReceipt_Get4Async(System.Nullable<long> key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Get5Async(long key) => throw new NotSupportedException();

    public Task ReportReceipt_Get5Async(long key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Delete2Async(long key) => throw new NotSupportedException();

    public Task ReportReceipt_Delete2Async(long key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Put2Async(long key, string prefer, ReportReceipt update) => throw new NotSupportedException();

    public Task ReportReceipt_Put2Async(long key, string prefer, ReportReceipt update, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Patch2Async(long key, string prefer, DeltaOfReportReceipt delta) => throw new NotSupportedException();

    public Task ReportReceipt_Patch2Async(long key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Get6Async(long key) => throw new NotSupportedException();

    public Task ReportReceipt_Get6Async(long key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Delete3Async(long key) => throw new NotSupportedException();

    public Task ReportReceipt_Delete3Async(long key, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Put3Async(long key, string prefer, ReportReceipt update) => throw new NotSupportedException();

    public Task ReportReceipt_Put3Async(long key, string prefer, ReportReceipt update, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task ReportReceipt_Patch3Async(long key, string prefer, DeltaOfReportReceipt delta) => throw new NotSupportedException();

    public Task ReportReceipt_Patch3Async(long key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken) => throw new NotSupportedException();

    /// <summary>
    /// The token-less overloads pass CancellationToken.None, so a request started through them
    /// can't be cancelled.
    /// </summary>
    public Task<System.Guid> AcceptedWellTestReport_GenerateAsync(string templateFile, AcceptedWellTestReportQuery reportQuery) => AcceptedWellTestReport_GenerateAsync(templateFile, reportQuery, CancellationToken.None);

    public Task<System.Guid> AcceptedWellTestReport_GenerateAsync(string templateFile, AcceptedWellTestReportQuery reportQuery, CancellationToken cancellationToken) => PostAsync($"api/AcceptedWellTestReport/Generate?templateFile={Escape(templateFile)}", reportQuery, cancellationToken);

    public Task<System.Guid> AcceptedWellTestReport_ExportToDatabaseAsync(ExportToDatabaseQuery reportQuery) => AcceptedWellTestReport_ExportToDatabaseAsync(reportQuery, CancellationToken.None);

    /// <summary>
    /// No query string: the well name and the dates travel only in the JSON body.
    /// </summary>
    public Task<System.Guid> AcceptedWellTestReport_ExportToDatabaseAsync(ExportToDatabaseQuery reportQuery, CancellationToken cancellationToken) => PostAsync($"api/AcceptedWellTestReport/ExportToDatabase", reportQuery, cancellationToken);

    public Task<System.Guid> CombinedDailyReportReport_GenerateAsync(string templateFile, string fileName, CombinedDailyReport combinedDailyReport) => CombinedDailyReportReport_GenerateAsync(templateFile, fileName, combinedDailyReport, CancellationToken.None);

    /// <summary>
    /// Unlike the DailyProductionOperationsReport routes, this query key is spelled "fileName".
    /// </summary>
    public Task<System.Guid> CombinedDailyReportReport_GenerateAsync(string templateFile, string fileName, CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken) => PostAsync($"api/CombinedDailyReportReport/Generate?templateFile={Escape(templateFile)}&fileName={Escape(fileName)}", combinedDailyReport, cancellationToken);

    public Task<System.Guid> DailyHIPFiscalMeteringReport_GenerateAsync(string templateFile, DailyHIPFiscalMeteringReportQuery reportQuery) => DailyHIPFiscalMeteringReport_GenerateAsync(templateFile, reportQuery, CancellationToken.None);

    public Task<System.Guid> DailyHIPFiscalMeteringReport_GenerateAsync(string templateFile, DailyHIPFiscalMeteringReportQuery reportQuery, CancellationToken cancellationToken) => PostAsync($"api/DailyHIPFiscalMeteringReport/Generate?templateFile={Escape(templateFile)}", reportQuery, cancellationToken);

    public Task<System.Guid> DailyProductionOperationsReport_GenerateAsync(string templateFile, string filename, DailyProductionOperationsReport dpor) => DailyProductionOperationsReport_GenerateAsync(templateFile, filename, dpor, CancellationToken.None);

    public Task<System.Guid> DailyProductionOperationsReport_GenerateAsync(string templateFile, string filename, DailyProductionOperationsReport dpor, CancellationToken cancellationToken) => PostAsync($"api/DailyProductionOperationsReport/Generate?templateFile={Escape(templateFile)}&filename={Escape(filename)}", dpor, cancellationToken);

    public Task<System.Guid> EPRFReport_GenerateAsync(string templateFile, EPRFReportQuery reportQuery) => EPRFReport_GenerateAsync(templateFile, reportQuery, CancellationToken.None);

    public Task<System.Guid> EPRFReport_GenerateAsync(string templateFile, EPRFReportQuery reportQuery, CancellationToken cancellationToken) => PostAsync($"api/EPRFReport/Generate?templateFile={Escape(templateFile)}", reportQuery, cancellationToken);

    public Task<System.Guid> LaZhuDengReport_GenerateAsync(string templateFile, LaZhuDengReportQuery reportQuery) => LaZhuDengReport_GenerateAsync(templateFile, reportQuery, CancellationToken.None);

    public Task<System.Guid> LaZhuDengReport_GenerateAsync(string templateFile, LaZhuDengReportQuery reportQuery, CancellationToken cancellationToken) => PostAsync($"api/LaZhuDengReport/Generate?templateFile={Escape(templateFile)}", reportQuery, cancellationToken);

    /// <summary>
    /// The member list route takes no template; the request body alone decides the report.
    /// </summary>
    public Task<System.Guid> MemberListReport_GenerateAsync(MemberReportRequest memberReportRequest) => MemberListReport_GenerateAsync(memberReportRequest, CancellationToken.None);

    public Task<System.Guid> MemberListReport_GenerateAsync(MemberReportRequest memberReportRequest, CancellationToken cancellationToken) => PostAsync($"api/MemberListReport/Generate", memberReportRequest, cancellationToken);

    public Task<System.Guid> PEReport_GenerateAsync(string templateFile, PEReport peReport) => PEReport_GenerateAsync(templateFile, peReport, CancellationToken.None);

    public Task<System.Guid> PEReport_GenerateAsync(string templateFile, PEReport peReport, CancellationToken cancellationToken) => PostAsync($"api/PEReport/Generate?templateFile={Escape(templateFile)}", peReport, cancellationToken);

    /// <summary>
    /// Shared by all generate and export calls: post the body, check the status, read the id.
    /// </summary>
    private async Task<System.Guid> PostAsync<T>(string url, T body, CancellationToken cancellationToken)
    {
        // The using disposes the response and its content once the id is read, or when either step
        // throws.
        using var response = await httpClient.PostAsJsonAsync(url, body, cancellationToken);
        // A non-success status throws HttpRequestException carrying that status code, and the body
        // is not read.
        response.EnsureSuccessStatusCode();
        // The body must be a JSON string holding a GUID; a bare GUID without quotes, or any other
        // JSON, makes ReadFromJsonAsync throw.
        return await response.Content.ReadFromJsonAsync<System.Guid>(cancellationToken);
    }

    /// <summary>
    /// Null becomes an empty value, so the key is still sent as "templateFile=". Reserved
    /// characters are percent-encoded, for example "a&amp;b c.xlsx" becomes "a%26b%20c.xlsx", so
    /// the value can't add query parameters.
    /// </summary>
    private static string Escape(string value) => System.Uri.EscapeDataString(value ?? string.Empty);
}
