/*
 * Holds one daily production operations report as the Microsoft.OData.Client library exchanges it
 * with the service. The header members carry the date span, status, remark, user details,
 * revision, last update time and report completions. The remaining nullable members carry the
 * day's safety, fuel gas, produced water, flaring, venting, headcount, crude, gas, condensate,
 * uptime, test and lifting figures, and null stays distinct from 0 in each of them. Every stored
 * date is a DateTimeOffset. Each [IgnoreClientProperty] ...UI member is a DateTime view that is
 * not sent: it reads through the imported ToLocalDateTime extension and writes back through
 * ToUniversalTime.
 */
using System.Collections.ObjectModel;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports
{
    /// <summary>
    /// A daily production operations report (CentralizedDatabaseSystem OData service entity). The
    /// backend makes one per day; the program fills in its figures, approves or rejects it, and
    /// records each generated file as a report completion. The ...UI members are local-time views
    /// of the dates and are not sent.
    /// </summary>
    public class DailyProductionOperationsReport : IEntity
    {
        public long Id { get; set; }
        public long xmin { get; set; }
        public DateTimeOffset Date { get; set; }
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        /// <summary>
        /// Status is a non-nullable enum, so a report built here without setting it holds Pending,
        /// the enum's 0 value.
        /// </summary>
        public DailyProductionOperationsReportStatus Status { get; set; }
        public string Remark { get; set; }
        public string Extras { get; set; }
        public string User { get; set; }
        public string UserDepartment { get; set; }
        public string UserPosition { get; set; }
        public int Revision { get; set; }
        public DateTimeOffset LastUpdatedDateTime { get; set; }
        /// <summary>
        /// LastReportCompletion is a separate member, and nothing in this class keeps it equal to
        /// the last item of ReportCompletions.
        /// </summary>
        public ReportCompletion LastReportCompletion { get; set; }
        /// <summary>
        /// Starts as an empty Collection, so completions can be added to a new instance without a
        /// null check.
        /// </summary>
        public Collection<ReportCompletion> ReportCompletions { get; set; } = new Collection<ReportCompletion>();

        /// <summary>
        /// Counts are int? and quantities are decimal?, so a figure that is never set stays null
        /// and is not sent as 0.
        /// </summary>
        public int? LossTimeInjuryFree { get; set; }
        public int? NearMissCount { get; set; }
        public int? LOPC { get; set; }
        public decimal? HIP_FuelGasConsumption { get; set; }
        public decimal? LMT_FuelGasConsumption { get; set; }
        public decimal? HIP_ProducedWater { get; set; }
        public decimal? LMT_ProducedWater { get; set; }
        public decimal? LMT_Flaring { get; set; }
        public decimal? HIP_Venting { get; set; }
        public int? HIP_Operation { get; set; }
        public int? LMT_Operation { get; set; }
        public int? HIP_Catering { get; set; }
        public int? LMT_Catering { get; set; }
        public int? HIP_ContractorVisitor { get; set; }
        public int? LMT_ContractorVisitor { get; set; }
        /// <summary>
        /// The totals are stored values; nothing here sums them from the operation, catering and
        /// contractor/visitor counts.
        /// </summary>
        public int? HIP_Total { get; set; }
        public int? LMT_Total { get; set; }
        /// <summary>
        /// The daily, month-to-date and year-to-date values are stored separately, and this class
        /// derives none of them from the others.
        /// </summary>
        public decimal? Crude_LMT_DailyActual { get; set; }
        public decimal? Crude_LMT_MTDActual { get; set; }
        public decimal? Crude_LMT_YTDActual { get; set; }
        public decimal? Gas_HIP_DailyExport { get; set; }
        public decimal? Gas_LMT_DailyExport { get; set; }
        public decimal? Gas_HIP_MoistureContent { get; set; }
        public decimal? Gas_LMT_MoistureContent { get; set; }
        public decimal? Gas_HIP_WellGasProduction { get; set; }
        public decimal? Gas_LMT_WellGasProduction { get; set; }
        public decimal? Gas_HIP_MTDExport { get; set; }
        public decimal? Gas_LMT_MTDExport { get; set; }
        public decimal? Gas_HIP_YTDExport { get; set; }
        public decimal? Gas_LMT_YTDExport { get; set; }
        public decimal? Condensate_HIP_DailyActual { get; set; }
        public decimal? Condensate_HIP_MTDActual { get; set; }
        public decimal? Condensate_HIP_YTDActual { get; set; }
        /// <summary>
        /// Uptime is kept as free text, so this type checks no number or unit format.
        /// </summary>
        public string HIP_UpTime { get; set; }
        public string LMT_UpTime { get; set; }
        public DateTimeOffset? HIP_LastConductedESDTest { get; set; }
        public DateTimeOffset? LMT_LastConductedESDTest { get; set; }
        public DateTimeOffset? HIP_NextPlanESDTest { get; set; }
        public DateTimeOffset? LMT_NextPlanESDTest { get; set; }
        public DateTimeOffset? HIP_LastConductedPiggingOnExportPipeline { get; set; }
        public DateTimeOffset? HIP_NextPlanPiggingOnExportPipeline { get; set; }
        public DateTimeOffset? LastLiftingDate { get; set; }
        /// <summary>
        /// The next lifting window is text rather than a pair of dates, and it has no ...UI date
        /// view.
        /// </summary>
        public string NextLiftingDateRange { get; set; }
        public decimal? Volume { get; set; }
        public decimal? TargetLiftingVolume { get; set; }
        public string KeyActivityHighLight { get; set; }

        /// <summary>
        /// Writing a Local or Unspecified DateTime shifts it to UTC first; at UTC+8, 08:00 becomes
        /// Date 00:00 +00:00, while a Utc value passes through unchanged.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime StartDateUI { get => StartDate.ToLocalDateTime(); set => StartDate = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime EndDateUI { get => EndDate.ToLocalDateTime(); set => EndDate = value.ToUniversalTime(); }
        /// <summary>
        /// DateTime? has no ToUniversalTime member of its own, so these nullable setters resolve to
        /// an overload from the imported extensions.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime? HIP_LastConductedESDTestDateUI { get => HIP_LastConductedESDTest.ToLocalDateTime(); set => HIP_LastConductedESDTest = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? LMT_LastConductedESDTestDateUI { get => LMT_LastConductedESDTest.ToLocalDateTime(); set => LMT_LastConductedESDTest = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? HIP_NextPlanESDTestDateUI { get => HIP_NextPlanESDTest.ToLocalDateTime(); set => HIP_NextPlanESDTest = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? LMT_NextPlanESDTestDateUI { get => LMT_NextPlanESDTest.ToLocalDateTime(); set => LMT_NextPlanESDTest = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? HIP_LastConductedPiggingOnExportPipelineDateUI { get => HIP_LastConductedPiggingOnExportPipeline.ToLocalDateTime(); set => HIP_LastConductedPiggingOnExportPipeline = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? HIP_NextPlanPiggingOnExportPipelineDateUI { get => HIP_NextPlanPiggingOnExportPipeline.ToLocalDateTime(); set => HIP_NextPlanPiggingOnExportPipeline = value.ToUniversalTime(); }
        [IgnoreClientProperty]
        public DateTime? LastLiftingDateUI { get => LastLiftingDate.ToLocalDateTime(); set => LastLiftingDate = value.ToUniversalTime(); }
    }
}
