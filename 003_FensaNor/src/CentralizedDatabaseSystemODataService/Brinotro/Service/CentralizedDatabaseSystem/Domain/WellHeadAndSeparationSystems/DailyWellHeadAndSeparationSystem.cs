using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems
{
    /// <summary>
    /// A day's well head and separation system readings (CentralizedDatabaseSystem OData service
    /// entity).
    /// </summary>
    public class DailyWellHeadAndSeparationSystem : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? StationRecyclePV2015 { get; set; }

        public string StationRecyclePV2015Control { get; set; }

        public decimal? ProductionSeparatorV2010PV { get; set; }

        public decimal? TestSeparatorV2000PV { get; set; }

        public string SayBoltColour { get; set; }

        public string SandFilterS0400Status { get; set; }

        public decimal? S0400 { get; set; }
    }
}
