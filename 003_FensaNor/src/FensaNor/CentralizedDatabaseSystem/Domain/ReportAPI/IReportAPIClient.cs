using System.Threading;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;

[System.CodeDom.Compiler.GeneratedCode("NSwag", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
public interface IReportAPIClient
{
    Task<System.Guid> GenerateCombinedDailyReportAsync(string templateFile, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports.CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken);

    Task<System.Guid> GenerateDailyProductionOperationsReportAsync(string templateFile, string filename, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports.DailyProductionOperationsReport dailyProductionOperationsReport, CancellationToken cancellationToken);

    Task<System.Guid> GeneratePEReportAsync(string templateFile, CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport peReport, CancellationToken cancellationToken);

    Task ReportReceipt_GetAsync();

    Task ReportReceipt_GetAsync(CancellationToken cancellationToken);

    Task ReportReceipt_PostAsync(ReportReceipt entity);

    Task ReportReceipt_PostAsync(ReportReceipt entity, CancellationToken cancellationToken);

    Task ReportReceipt_DeleteAsync(System.Nullable<long> key);

    Task ReportReceipt_DeleteAsync(System.Nullable<long> key, CancellationToken cancellationToken);

    Task ReportReceipt_PutAsync(System.Nullable<long> key, string prefer, ReportReceipt update);

    Task ReportReceipt_PutAsync(System.Nullable<long> key, string prefer, ReportReceipt update, CancellationToken cancellationToken);

    Task ReportReceipt_PatchAsync(System.Nullable<long> key, string prefer, DeltaOfReportReceipt delta);

    Task ReportReceipt_PatchAsync(System.Nullable<long> key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken);

    Task ReportReceipt_Get2Async();

    Task ReportReceipt_Get2Async(CancellationToken cancellationToken);

    Task ReportReceipt_Post2Async(ReportReceipt entity);

    Task ReportReceipt_Post2Async(ReportReceipt entity, CancellationToken cancellationToken);

    Task ReportReceipt_Get3Async();

    Task ReportReceipt_Get3Async(CancellationToken cancellationToken);

    Task ReportReceipt_Get4Async(System.Nullable<long> key);

    Task ReportReceipt_Get4Async(System.Nullable<long> key, CancellationToken cancellationToken);

    Task ReportReceipt_Get5Async(long key);

    Task ReportReceipt_Get5Async(long key, CancellationToken cancellationToken);

    Task ReportReceipt_Delete2Async(long key);

    Task ReportReceipt_Delete2Async(long key, CancellationToken cancellationToken);

    Task ReportReceipt_Put2Async(long key, string prefer, ReportReceipt update);

    Task ReportReceipt_Put2Async(long key, string prefer, ReportReceipt update, CancellationToken cancellationToken);

    Task ReportReceipt_Patch2Async(long key, string prefer, DeltaOfReportReceipt delta);

    Task ReportReceipt_Patch2Async(long key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken);

    Task ReportReceipt_Get6Async(long key);

    Task ReportReceipt_Get6Async(long key, CancellationToken cancellationToken);

    Task ReportReceipt_Delete3Async(long key);

    Task ReportReceipt_Delete3Async(long key, CancellationToken cancellationToken);

    Task ReportReceipt_Put3Async(long key, string prefer, ReportReceipt update);

    Task ReportReceipt_Put3Async(long key, string prefer, ReportReceipt update, CancellationToken cancellationToken);

    Task ReportReceipt_Patch3Async(long key, string prefer, DeltaOfReportReceipt delta);

    Task ReportReceipt_Patch3Async(long key, string prefer, DeltaOfReportReceipt delta, CancellationToken cancellationToken);

    Task<System.Guid> AcceptedWellTestReport_GenerateAsync(string templateFile, AcceptedWellTestReportQuery reportQuery);

    Task<System.Guid> AcceptedWellTestReport_GenerateAsync(string templateFile, AcceptedWellTestReportQuery reportQuery, CancellationToken cancellationToken);

    Task<System.Guid> AcceptedWellTestReport_ExportToDatabaseAsync(ExportToDatabaseQuery reportQuery);

    Task<System.Guid> AcceptedWellTestReport_ExportToDatabaseAsync(ExportToDatabaseQuery reportQuery, CancellationToken cancellationToken);

    Task<System.Guid> CombinedDailyReportReport_GenerateAsync(string templateFile, string fileName, CombinedDailyReport combinedDailyReport);

    Task<System.Guid> CombinedDailyReportReport_GenerateAsync(string templateFile, string fileName, CombinedDailyReport combinedDailyReport, CancellationToken cancellationToken);

    Task<System.Guid> DailyHIPFiscalMeteringReport_GenerateAsync(string templateFile, DailyHIPFiscalMeteringReportQuery reportQuery);

    Task<System.Guid> DailyHIPFiscalMeteringReport_GenerateAsync(string templateFile, DailyHIPFiscalMeteringReportQuery reportQuery, CancellationToken cancellationToken);

    Task<System.Guid> DailyProductionOperationsReport_GenerateAsync(string templateFile, string filename, DailyProductionOperationsReport dpor);

    Task<System.Guid> DailyProductionOperationsReport_GenerateAsync(string templateFile, string filename, DailyProductionOperationsReport dpor, CancellationToken cancellationToken);

    Task<System.Guid> EPRFReport_GenerateAsync(string templateFile, EPRFReportQuery reportQuery);

    Task<System.Guid> EPRFReport_GenerateAsync(string templateFile, EPRFReportQuery reportQuery, CancellationToken cancellationToken);

    Task<System.Guid> LaZhuDengReport_GenerateAsync(string templateFile, LaZhuDengReportQuery reportQuery);

    Task<System.Guid> LaZhuDengReport_GenerateAsync(string templateFile, LaZhuDengReportQuery reportQuery, CancellationToken cancellationToken);

    Task<System.Guid> MemberListReport_GenerateAsync(MemberReportRequest memberReportRequest);

    Task<System.Guid> MemberListReport_GenerateAsync(MemberReportRequest memberReportRequest, CancellationToken cancellationToken);

    Task<System.Guid> PEReport_GenerateAsync(string templateFile, PEReport peReport);

    Task<System.Guid> PEReport_GenerateAsync(string templateFile, PEReport peReport, CancellationToken cancellationToken);
}
