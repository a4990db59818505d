/*
 * Holds one engine's readings for one day as a client-side OData entity, with the custom-column
 * JSON in Extras. Both timestamps, Date and TurbineWashDate, are stored as DateTimeOffsets. Each
 * has a UI twin that is left out of the payload, converts to local time when read and converts
 * back to UTC when written.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems
{
    /// <summary>
    /// A day's readings of one Rolls-Royce RB211 gas engine (CentralizedDatabaseSystem OData
    /// service entity).
    /// </summary>
    public class DailyRollsRoyceRB211Engine : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        /// <summary>
        /// Names the engine the row belongs to, so rows for different engines on the same Date are
        /// told apart by this value.
        /// </summary>
        public string RollsRoyceRB211EngineName { get; set; }

        public decimal? GGN1 { get; set; }

        public decimal? GGN2 { get; set; }

        public decimal? PTN3 { get; set; }

        public decimal? GGCTBrgLO { get; set; }

        public decimal? T6 { get; set; }

        public decimal? CDP { get; set; }

        public decimal? GGAirIntake { get; set; }

        public decimal? RunningHours { get; set; }

        public decimal? StartAttempt { get; set; }

        public decimal? SuccessfulStarts { get; set; }

        public string DESampleColour { get; set; }

        public string NDESampleColour { get; set; }

        /// <summary>
        /// Unlike the readings, this date is not nullable, so a row that never had a wash entered
        /// carries the default DateTimeOffset rather than null.
        /// </summary>
        public DateTimeOffset TurbineWashDate { get; set; }

        [IgnoreClientProperty]
        public DateTime TurbineWashDateUI { get => TurbineWashDate.ToLocalDateTime(); set => TurbineWashDate = value.ToUniversalTime(); }

        public decimal? TurbineWashRunnningHours { get; set; }
    }
}
