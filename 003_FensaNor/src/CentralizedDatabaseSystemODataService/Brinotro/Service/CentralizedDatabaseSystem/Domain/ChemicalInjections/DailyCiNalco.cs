/*
 * Holds one day's row of Nalco corrosion inhibitor figures as the OData client reads and writes
 * it, matching each property to the service's model by name; the full class name is the type name
 * the context resolves.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections
{
    /// <summary>
    /// A day's levels, consumption and injection targets, actuals and deviations of the Nalco
    /// corrosion inhibitor injection (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyCiNalco : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// IgnoreClientProperty keeps this out of the payload, so it is only a local view of Date;
        /// the setter uses DateTime.ToUniversalTime, which treats a Local or Unspecified value as
        /// local time and leaves a Utc one unchanged.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        /// <summary>
        /// Every figure is nullable, so a missing value travels as null, and because an update
        /// sends every property, a null here clears the stored value.
        /// </summary>
        public decimal? YesterdayLevel { get; set; }

        public decimal? TodayLevel { get; set; }

        public decimal? LevelDrop { get; set; }

        public decimal? ActualConsumption { get; set; }

        public decimal? DailyTargetRate { get; set; }

        public decimal? WellInjectionTarget { get; set; }

        public decimal? WellActualInjection { get; set; }

        public decimal? WellInjectionDeviation { get; set; }

        public decimal? TrunkLineInjectionTarget { get; set; }

        public decimal? TrunkLineActualInjection { get; set; }

        public decimal? TrunkLineInjectionDeviation { get; set; }

        public decimal? TotalInjectionTarget { get; set; }

        public decimal? TotalActualInjection { get; set; }

        public decimal? TotalInjectionDeviation { get; set; }

        public decimal? ToteTank { get; set; }

        public decimal? Drum { get; set; }
    }
}
