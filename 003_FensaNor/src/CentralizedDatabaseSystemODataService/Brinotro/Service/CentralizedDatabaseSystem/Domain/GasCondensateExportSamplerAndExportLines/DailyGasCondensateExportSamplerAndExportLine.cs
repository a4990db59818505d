/*
 * Holds one day's export line and sampler record for the OData client and implements IEntity,
 * IDaily and IExtras. Every stored date is a DateTimeOffset with a twin ...UI member that is not
 * sent; the twin reads through the imported extension and writes through DateTime.ToUniversalTime.
 * The required Date converts directly. The optional dates use ?., so a null UI value stores null
 * and is not converted.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GasCondensateExportSamplerAndExportLines
{
    /// <summary>
    /// A day's pigging, sampling and sampler change-out dates, trunk line pressure and sampler
    /// contents of the gas and condensate export line (CentralizedDatabaseSystem OData service
    /// entity).
    /// </summary>
    public class DailyGasCondensateExportSamplerAndExportLine : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// On write, a Local or Unspecified value shifts to UTC; at UTC+8, 08:00 becomes 00:00
        /// +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public DateTimeOffset? LastPiggingDate { get; set; }

        /// <summary>
        /// With value?.ToUniversalTime(), null stays null; 14:00 Unspecified at UTC+8 becomes 06:00
        /// +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime? LastPiggingDateUI { get => LastPiggingDate.ToLocalDateTime(); set => LastPiggingDate = value?.ToUniversalTime(); }

        public DateTimeOffset? NextPiggingDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextPiggingDateUI { get => NextPiggingDate.ToLocalDateTime(); set => NextPiggingDate = value?.ToUniversalTime(); }

        public decimal? TrunkLinePressure { get; set; }

        public decimal? PV2901SP { get; set; }

        public string GasSamplerId { get; set; }

        /// <summary>
        /// The last and next change-out dates are separate values; this class computes neither from
        /// the other.
        /// </summary>
        public DateTimeOffset? LastChangeOutDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastChangeOutDateUI { get => LastChangeOutDate.ToLocalDateTime(); set => LastChangeOutDate = value?.ToUniversalTime(); }

        public decimal? GasSamplerContent { get; set; }

        public DateTimeOffset? NextChangeOutDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextChangeOutDateUI { get => NextChangeOutDate.ToLocalDateTime(); set => NextChangeOutDate = value?.ToUniversalTime(); }

        public string CondySamplerId { get; set; }

        public decimal? CondySamplerContent { get; set; }

        /// <summary>
        /// The sampling dates are stored the same way as the change-out dates, and neither is
        /// derived from the other.
        /// </summary>
        public DateTimeOffset? LastSamplingDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? LastSamplingDateUI { get => LastSamplingDate.ToLocalDateTime(); set => LastSamplingDate = value?.ToUniversalTime(); }

        public DateTimeOffset? NextSamplingDate { get; set; }

        [IgnoreClientProperty]
        public DateTime? NextSamplingDateUI { get => NextSamplingDate.ToLocalDateTime(); set => NextSamplingDate = value?.ToUniversalTime(); }
    }
}
