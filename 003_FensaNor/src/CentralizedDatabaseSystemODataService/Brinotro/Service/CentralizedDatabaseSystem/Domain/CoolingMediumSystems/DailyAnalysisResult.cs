using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems
{
    /// <summary>
    /// A day's cooling medium analysis results and their allowed ranges (CentralizedDatabaseSystem
    /// OData service entity).
    /// </summary>
    public class DailyAnalysisResult : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? PhReading { get; set; }

        public string PhReadingRange { get; set; }

        public decimal? Iron { get; set; }

        public string IronRange { get; set; }

        public decimal? Salinity { get; set; }

        public decimal? Nitrite { get; set; }

        public string NitriteRange { get; set; }

        public decimal? CMFilterS6970 { get; set; }

        public string CMFilterS6970Range { get; set; }
    }
}
