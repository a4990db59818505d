namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;

// The report API's own request types; each carries the members its callers set.
public class ReportReceipt;

public class DeltaOfReportReceipt;

/// <summary>
/// The accepted well tests between two dates, for the well test summary report.
/// </summary>
public class AcceptedWellTestReportQuery
{
    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset EndDate { get; set; }
}

/// <summary>
/// The accepted well tests of one well between two dates, for the well test database.
/// </summary>
public class ExportToDatabaseQuery
{
    public string WellName { get; set; }

    public DateTimeOffset StartDate { get; set; }

    public DateTimeOffset EndDate { get; set; }
}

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
