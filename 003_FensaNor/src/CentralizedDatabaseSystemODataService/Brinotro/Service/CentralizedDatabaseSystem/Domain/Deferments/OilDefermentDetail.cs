/*
 * Holds one oil production deferment event as the OData client sends and receives it. StartDate
 * and EndDate are stored as DateTimeOffset. StartDateUI and EndDateUI are not sent; they read
 * through the imported extension and write through DateTime.ToUniversalTime. Category, causes,
 * type and status are nullable enums, so an unset choice stays null instead of defaulting to the
 * first member.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// One oil production deferment event (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class OilDefermentDetail
    {
        public long Id { get; set; }

        public string No { get; set; }

        public string Reporting { get; set; }

        public string Field { get; set; }

        public string Facility_Platform { get; set; }

        public DefermentDetailDowntimeCategory? DowntimeCategory { get; set; }

        public DateTimeOffset StartDate { get; set; }

        /// <summary>
        /// A Local or Unspecified value is shifted to UTC on write; at UTC+8, 08:00 becomes 00:00
        /// +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime StartDateUI { get => StartDate.ToLocalDateTime(); set => StartDate = value.ToUniversalTime(); }

        public DateTimeOffset EndDate { get; set; }

        [IgnoreClientProperty]
        public DateTime EndDateUI { get => EndDate.ToLocalDateTime(); set => EndDate = value.ToUniversalTime(); }

        public DefermentDetailPrimaryCause? PrimaryCause { get; set; }

        /// <summary>
        /// Nothing in this class ties SecondaryCause to PrimaryCause, so any pairing can be set.
        /// </summary>
        public DefermentDetailSecondaryCause? SecondaryCause { get; set; }

        public decimal? CumulativeVolume_kb { get; set; }

        public decimal? AnnualizedLoss_MMscfd { get; set; }

        public DefermentDetailDowntimeType? DowntimeType { get; set; }

        public string ProblemStatement_Remark { get; set; }

        public string WayForwardDescription { get; set; }

        public DefermentDetailStatus? Status { get; set; }

        public decimal? HLCapacity { get; set; }

        public decimal? LYCapacity { get; set; }

        public decimal? BUCapacity { get; set; }

        /// <summary>
        /// The monthly and per-platform losses are stored figures; this class computes none of them
        /// from the capacities.
        /// </summary>
        public decimal? MonthlyLoss_MMscfd { get; set; }

        public decimal? HL_Loss_MMscfd { get; set; }

        public decimal? LY_Loss_MMscfd { get; set; }

        public decimal? BU_Loss_MMscfd { get; set; }

        /// <summary>
        /// Month of the start date, as its name.
        /// </summary>
        public string Month { get; set; }

        public string Year { get; set; }

        public double? DurationDay { get; set; }

        /// <summary>
        /// Days in the month of the start date.
        /// </summary>
        public int? TotalDays { get; set; }
    }
}
