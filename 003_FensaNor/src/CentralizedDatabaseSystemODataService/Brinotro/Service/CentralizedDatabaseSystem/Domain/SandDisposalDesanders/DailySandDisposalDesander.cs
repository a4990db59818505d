/*
 * Records one desander's day as a client-side OData entity: status, the jetting and disposal
 * schedule, drum counts and drum measurements, plus free-text remarks and the custom-column JSON
 * in Extras. The four jetting and disposal dates are nullable DateTimeOffsets. Each has a UI twin,
 * kept out of the payload, that converts to local time for display and back to UTC when written.
 * Counts are nullable ints and measurements are nullable decimals.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders
{
    /// <summary>
    /// A day's sand disposal from the TPS (V-3000) via one desander (CentralizedDatabaseSystem OData
    /// service entity).
    /// </summary>
    public class DailySandDisposalDesander : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Unlike the nullable schedule dates below, the row's own Date always has a value, so its
        /// setter converts without a null check.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public string SandDisposalDesanderName { get; set; }

        public string Status { get; set; }

        public string StatusRemark { get; set; }

        public DateTimeOffset? LastSandJettingDate { get; set; }

        /// <summary>
        /// Clearing the field in the UI passes null straight through value?., which clears
        /// LastSandJettingDate; the other three schedule dates follow the same pattern.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime? LastSandJettingDateUI { get => LastSandJettingDate.ToLocalDateTime(); set => LastSandJettingDate = value?.ToUniversalTime(); }

        public DateTimeOffset? NextSandJettingDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextSandJettingDateUI { get => NextSandJettingDate.ToLocalDateTime(); set => NextSandJettingDate = value?.ToUniversalTime(); }

        public int? EastClusterJettingCycleNumber { get; set; }

        public int? WestClusterJettingCycleNumber { get; set; }

        public decimal? PumpJettingPressure { get; set; }

        /// <summary>
        /// Stored as text, unlike PumpJettingPressure, so any unit or wording entered is kept as
        /// typed and cannot be used in arithmetic without parsing.
        /// </summary>
        public string JettingFlowRate { get; set; }

        public DateTimeOffset? LastSandDisposalDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastSandDisposalDateUI { get => LastSandDisposalDate.ToLocalDateTime(); set => LastSandDisposalDate = value?.ToUniversalTime(); }

        public DateTimeOffset? NextSandDisposalDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextSandDisposalDateUI { get => NextSandDisposalDate.ToLocalDateTime(); set => NextSandDisposalDate = value?.ToUniversalTime(); }

        public int? DrumCollectedNumber { get; set; }

        public decimal? AccumulatedSandDisposed { get; set; }

        public decimal? HighestMercuryReading { get; set; }

        public int? SpareEmptyDrum { get; set; }

        public string SandJettingRemarks { get; set; }

        public decimal? DrumHeight { get; set; }

        public decimal? InitialDrumWeight { get; set; }

        public decimal? InitialSandHeightInsideDrum { get; set; }

        public decimal? SandHeightAfterDisposal { get; set; }

        public decimal? WaterHeightAfterDisposal { get; set; }

        public decimal? DrumsWeightAfterDisposal { get; set; }

        public string Notes { get; set; }
    }
}
