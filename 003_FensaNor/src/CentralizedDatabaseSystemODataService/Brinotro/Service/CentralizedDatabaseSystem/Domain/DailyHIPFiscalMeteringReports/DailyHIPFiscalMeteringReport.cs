/*
 * Describes one revision of a day's HIP fiscal metering report as the CentralizedDatabaseSystem
 * OData service exchanges it. ODataModel.EntityTypes picks up the report class because its
 * namespace starts with "CentralizedDatabaseSystemODataService." and it has an Id, so it gets its
 * own entity set. The approval, evaluation and four metering section classes have no Id, so they
 * are reached only through the report's properties. The sections share IHIPFiscalMeteringSection,
 * so code can read the station, original and calculated values of any of them the same way.
 */
using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports
{
    /// <summary>
    /// One revision of a day's HIP fiscal metering report (CentralizedDatabaseSystem OData service
    /// entity): its four metering sections, status, approval and the reviewers' remarks.
    /// </summary>
    public class DailyHIPFiscalMeteringReport
    {
        public long Id { get; set; }

        public Microsoft.OData.Edm.Date Date { get; set; }

        public int Revision { get; set; }

        public bool IsLatest { get; set; }

        public string FiscalNumber { get; set; }

        public long StationId { get; set; }

        public int Seq { get; set; }

        public DailyHIPFiscalMeteringReportStatus Status { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// Typed as the derived HIPMeteringReportApproval, so the report's approval carries
        /// ApproverPosition and its own Remark besides the fields of Approval.
        /// </summary>
        public HIPMeteringReportApproval Approval { get; set; }

        public long? ApprovedHIPLabReportId { get; set; }

        public Evaluation Evaluation { get; set; }

        public DateTimeOffset LastUpdatedDateTime { get; set; }

        public long xmin { get; set; }

        public DailyGasMetering DailyGasMetering { get; set; }

        public DailyOilMetering DailyOilMetering { get; set; }

        public DailyMassComponentData DailyMassComponentData { get; set; }

        public DailyGasChromatographyAnalysis DailyGasChromatographyAnalysis { get; set; }
    }

    /// <summary>
    /// The numbers are set explicitly, so adding or reordering members leaves each existing
    /// status's number unchanged. Published is 0, the default value, so a report whose Status is
    /// never set reads as Published.
    /// </summary>
    public enum DailyHIPFiscalMeteringReportStatus
    {
        Published = 0,
        PendingApproval = 1,
        Approved = 2,
        Rejected = 3,
        WorkInProgress = 4,
        Draft = 5,
    }

    /// <summary>
    /// The approval of a HIP fiscal metering report revision: the approver's position besides the
    /// common approval record.
    /// </summary>
    public class HIPMeteringReportApproval : Approval
    {
        public string ApproverPosition { get; set; }

        /// <summary>
        /// This remark belongs to the approval and is a separate value from the report's own
        /// Remark.
        /// </summary>
        public string Remark { get; set; }
    }

    /// <summary>
    /// A metering section's value as the station measured it (Station), as first received
    /// (OriginalStation) and as calculated from the other readings (CalculatedStation).
    /// </summary>
    public interface IHIPFiscalMeteringSection
    {
        decimal? StationValue { get; set; }

        decimal? OriginalStationValue { get; set; }

        decimal? CalculatedStationValue { get; set; }
    }

    public class DailyGasMetering : IHIPFiscalMeteringSection
    {
        public decimal? StationValue { get; set; }

        public decimal? OriginalStationValue { get; set; }

        public decimal? CalculatedStationValue { get; set; }

        /// <summary>
        /// This property has no IgnoreClientProperty attribute, unlike the DateUI wrappers of other
        /// entities. ODataModel.Build therefore keeps it in the model, and it is sent and read with
        /// the section like the three values.
        /// </summary>
        public DateTimeOffset? LastModifiedDateUI { get; set; }
    }

    public class DailyOilMetering : IHIPFiscalMeteringSection
    {
        public decimal? StationValue { get; set; }

        public decimal? OriginalStationValue { get; set; }

        public decimal? CalculatedStationValue { get; set; }

        public DateTimeOffset? LastModifiedDateUI { get; set; }
    }

    public class DailyMassComponentData : IHIPFiscalMeteringSection
    {
        public decimal? StationValue { get; set; }

        public decimal? OriginalStationValue { get; set; }

        public decimal? CalculatedStationValue { get; set; }

        public DateTimeOffset? LastModifiedDateUI { get; set; }
    }

    public class DailyGasChromatographyAnalysis : IHIPFiscalMeteringSection
    {
        public decimal? StationValue { get; set; }

        public decimal? OriginalStationValue { get; set; }

        public decimal? CalculatedStationValue { get; set; }

        public DateTimeOffset? LastModifiedDateUI { get; set; }
    }
}
