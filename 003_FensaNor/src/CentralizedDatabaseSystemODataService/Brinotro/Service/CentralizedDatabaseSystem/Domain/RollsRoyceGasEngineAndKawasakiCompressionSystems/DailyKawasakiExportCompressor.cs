/*
 * Carries one day's compressor readings between the OData service and the client. Id identifies
 * the row, Extras holds the custom-column values as a JSON string, and Date is the stored
 * timestamp. DateUI is a local-time view over Date that is never sent. Every reading is a nullable
 * decimal, so a reading nobody entered stays null instead of reading as 0.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems
{
    /// <summary>
    /// A day's vent, vibration and bearing temperature readings of the Kawasaki export compressor
    /// (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyKawasakiExportCompressor : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// IgnoreClientProperty keeps DateUI out of the OData payload, so only Date is sent.
        /// Writing converts to UTC first: at UTC+8, a local 08:00 is stored as 00:00+00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? PrimaryVentDE { get; set; }

        public decimal? PrimaryVentNDE { get; set; }

        public decimal? DEVibrationX { get; set; }

        public decimal? DEVibrationY { get; set; }

        public decimal? NDEVibrationX { get; set; }

        public decimal? NDEVibrationY { get; set; }

        public decimal? OutboardThrustBrgTE801 { get; set; }

        public decimal? OutboardThrustBrgTE802 { get; set; }

        public decimal? InboardThrustBrgTE803 { get; set; }

        public decimal? InboardThrustBrgTE804 { get; set; }

        public decimal? NDEJournalBrgTE805 { get; set; }

        public decimal? NDEJournalBrgTE806 { get; set; }

        public decimal? DEJournalBrgTE807 { get; set; }

        public decimal? DEJournalBrgTE808 { get; set; }

        public string Remark { get; set; }
    }
}
