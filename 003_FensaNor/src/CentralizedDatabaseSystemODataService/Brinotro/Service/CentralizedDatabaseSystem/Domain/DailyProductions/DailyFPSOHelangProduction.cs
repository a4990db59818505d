/*
 * Holds one day's FPSO Helang production figures for the OData client and implements IEntity,
 * IDaily and IExtras. Each figure is a nullable decimal, most of them paired with a free-text
 * remark, so an empty figure is sent as null rather than 0. DateUI is a local view of Date that is
 * not sent.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.OData.Client;

namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions
{
    /// <summary>
    /// A day's production figures of the FPSO Helang (CentralizedDatabaseSystem OData service
    /// entity).
    /// </summary>
    public class DailyFPSOHelangProduction : IEntity, IDaily, IExtras
    {
        public long Id { get; set; }

        /// <summary>
        /// The values of the table's custom columns (JSON).
        /// </summary>
        public string Extras { get; set; }

        public DateTimeOffset Date { get; set; }

        /// <summary>
        /// The setter converts with DateTime.ToUniversalTime; a Utc value is kept, and a Local or
        /// Unspecified one is shifted, so 08:00 at UTC+8 becomes 00:00 +00:00.
        /// </summary>
        [IgnoreClientProperty]
        public DateTime DateUI { get => Date.ToLocalDateTime(); set => Date = value.ToUniversalTime(); }

        public decimal? EstimatedHIPCrudeToFPSO { get; set; }

        public string EstimatedHIPCrudeToFPSORemark { get; set; }

        public decimal? EstimatedLWPCrudeToFPSO { get; set; }

        public string EstimatedLWPCrudeToFPSORemark { get; set; }

        public decimal? FPSOCrudeAPIReadingInletSep { get; set; }

        public decimal? FPSOCrudeAPIReadingReceivingTank { get; set; }

        /// <summary>
        /// The tank number is stored as text, not as a number.
        /// </summary>
        public string FPSOCrudeAPIReadingReceivingTankCOTNumber { get; set; }

        public decimal? FPSOCumulativeCrudeOil { get; set; }

        public string FPSOCumulativeCrudeOilRemark { get; set; }

        public decimal? FPSOCumulativeGasExport { get; set; }

        public string FPSOCumulativeGasExportRemark { get; set; }

        public decimal? FPSOCumulativeWaterProduction { get; set; }

        public string FPSOCumulativeWaterProductionRemark { get; set; }

        public decimal? FPSOFlaring { get; set; }

        public string FPSOFlaringRemark { get; set; }

        public decimal? FPSOFuelGasConsumption { get; set; }

        public string FPSOFuelGasConsumptionRemark { get; set; }

        public decimal? FPSOGasExportGODCPlan { get; set; }

        public decimal? HIPCondyDivertToFPSO { get; set; }

        public string HIPCondyDivertToFPSORemark { get; set; }
    }
}
