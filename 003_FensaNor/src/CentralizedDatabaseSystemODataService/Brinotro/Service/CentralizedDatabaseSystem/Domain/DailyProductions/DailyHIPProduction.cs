/*
 * Holds one day's HIP production figures for the OData client and implements IEntity, IDaily and
 * IExtras. Each reading is a nullable decimal, most with a free-text remark beside it, so a
 * missing reading stays null and never turns into 0. DateUI is a local view of Date that is not
 * sent.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions
{
    /// <summary>
    /// A day's production figures of the HIP (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class DailyHIPProduction : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// The setter moves a Local or Unspecified value to UTC; at UTC+8, 08:00 is stored as 00:00
        /// +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        /// <summary>
        /// Both a PPM value and a percentage are stored, and nothing here derives one from the
        /// other, so setting one leaves the other as it was.
        /// </summary>
        public decimal? CondensateWaterCutMeterPPM { get; set; }

        public decimal? CondensateWaterCutMeterPercentage { get; set; }

        public string CondensateWaterCutMeterRemark { get; set; }

        public decimal? FuelGas { get; set; }

        public string FuelGasRemark { get; set; }

        public decimal? HIPCumulativeCondensateExport { get; set; }

        public string HIPCumulativeCondensateExportRemark { get; set; }

        public decimal? HIPCumulativeGasExport { get; set; }

        public string HIPCumulativeGasExportRemark { get; set; }

        public decimal? HIPCumulativeWaterProduction { get; set; }

        public string HIPCumulativeWaterProductionRemark { get; set; }

        public decimal? HIPGasExportGODCPlan { get; set; }

        public decimal? HPVent { get; set; }

        public string HPVentRemark { get; set; }

        public decimal? LPVent { get; set; }

        public string LPVentRemark { get; set; }

        public decimal? OilInWaterReading { get; set; }

        public string OilInWaterReadingRemark { get; set; }

        public decimal? WaterContentInGas { get; set; }

        public string WaterContentInGasRemark { get; set; }
    }
}
