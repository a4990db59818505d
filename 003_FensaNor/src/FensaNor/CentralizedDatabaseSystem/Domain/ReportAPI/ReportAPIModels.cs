namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;

// The report API's own request types; each carries the members its callers set.
public class ReportReceipt;

public class DeltaOfReportReceipt;

public class AcceptedWellTestReportQuery;

public class ExportToDatabaseQuery;

public class CombinedDailyReport;

public class DailyHIPFiscalMeteringReportQuery
{
    public long Id { get; set; }
}

public class DailyProductionOperationsReport;

public class EPRFReportQuery;

public class LaZhuDengReportQuery;

public class MemberReportRequest;

public class PEReport;
