/*
 * Holds one day's row of Inowac injection figures, per inlet and in total, as the OData client
 * reads and writes it; property names must match the service's model, and the full class name is
 * the type name the context resolves.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections
{
    /// <summary>
    /// A day's levels and injection targets, actuals and deviations of the Inowac chemical
    /// injection (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyInowacInjection : IEntity, IDaily, IExtras
    {
        /// <summary>
        /// The key; the service answers an insert with the stored entity, which is copied back into
        /// the item, so a new row's Id is filled here after the save.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// Not sent to the service because of IgnoreClientProperty; setting it stores the value
        /// converted to UTC with a zero offset in Date.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? YesterdayLevel { get; set; }

        public decimal? TodayLevel { get; set; }

        public decimal? LevelDrop { get; set; }

        public decimal? Target { get; set; }

        public decimal? ActualInjection { get; set; }

        /// <summary>
        /// Each inlet has a Target, Actual and Deviation triple; the class only carries these
        /// values and computes none of them, so any relation between them depends on whoever sets
        /// them.
        /// </summary>
        public decimal? P1InletV2400V2500Target { get; set; }

        public decimal? P1InletV2400V2500Actual { get; set; }

        public decimal? P1InletV2400V2500Deviation { get; set; }

        public decimal? P2AInletV2430Target { get; set; }

        public decimal? P2AInletV2430Actual { get; set; }

        public decimal? P2AInletV2430Deviation { get; set; }

        public decimal? P3AInletV2200Target { get; set; }

        public decimal? P3AInletV2200Actual { get; set; }

        public decimal? P3AInletV2200Deviation { get; set; }

        public decimal? P2BInletV2530Target { get; set; }

        public decimal? P2BInletV2530Actual { get; set; }

        public decimal? P2BInletV2530Deviation { get; set; }

        public decimal? P3BInletV2200Target { get; set; }

        public decimal? P3BInletV2200Actual { get; set; }

        public decimal? P3BInletV2200Deviation { get; set; }

        public decimal? TotalInjectionTarget { get; set; }

        public decimal? TotalInjectionActual { get; set; }

        public decimal? TotalInjectionDeviation { get; set; }

        public decimal? ToteTank { get; set; }

        public decimal? Stock { get; set; }
    }
}
