/*
 * Carries one well test validation row as the OData client reads and writes it, keyed by Id. It
 * holds the test's measured values next to calculated rates and percentage differences, which it
 * only holds and never computes. Status shares StatusEnum with DailyWellTest, and DateUI is the
 * same DateTime view over the Edm.Date. The times here are plain TimeSpans with no UI wrappers.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation
{
    /// <summary>
    /// A well test under validation: its data beside the model's calculated rates and the differences to earlier accepted tests; accepting or rejecting sets its Status.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class WellTestValidation : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public string WellName { get; set; }

        public string WellTestName { get; set; }

        public global::Microsoft.OData.Edm.Date Date { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime DateUI
        {
            // Midnight DateTime of unspecified kind, built from the date parts.
            get => new global::System.DateTime(Date.Year, Date.Month, Date.Day);
            // The implicit conversion to Edm.Date drops any time of day.
            set => Date = value;
        }

        public StatusEnum Status { get; set; }

        public ProductionActivityStatusValue? ProdActivityStatus { get; set; }

        public long? DailyWellTestId { get; set; }

        public global::System.TimeSpan? TestStartTime { get; set; }

        public global::System.TimeSpan? TestEndTime { get; set; }

        public global::System.TimeSpan? Duration { get; set; }

        public string Remark { get; set; }

        public decimal? Choke { get; set; }

        public decimal? WHP { get; set; }

        public decimal? WHT { get; set; }

        public decimal? GasTestRate { get; set; }

        public decimal? CondyTestRate { get; set; }

        public decimal? Water { get; set; }

        public decimal? WCUT { get; set; }

        public decimal? CGR { get; set; }

        public decimal? WGR { get; set; }

        public decimal? FlowlinePressure { get; set; }

        public decimal? FlowlineTemperature { get; set; }

        public decimal? TestSeparatorPressure { get; set; }

        public decimal? TestSeparatorTemperature { get; set; }

        public decimal? DHGP { get; set; }

        public decimal? ResPress { get; set; }

        /// <summary>
        /// The calculated rates and every percentage difference below are nullable, and no member
        /// of this class derives one from another.
        /// </summary>
        public decimal? CalculatedGasRate { get; set; }

        public decimal? CalculatedWaterRate { get; set; }

        public decimal? GasPercentageDiffGasModel { get; set; }

        public decimal? GasPercentageDiffPreviousAcceptedGasRate { get; set; }

        public decimal? CondyPercentageDiffCondyModel { get; set; }

        public decimal? CondyPercentageDiffLastCGR { get; set; }

        public decimal? CondyPercentageDiffPreviousAcceptedCondyRate { get; set; }

        public decimal? WaterPercentageDiffWaterModel { get; set; }

        public decimal? WaterPercentageDiffPreviousAcceptedWaterRate { get; set; }

        public decimal? WaterPercentageDiffLastWGR { get; set; }

        public decimal? WaterPercentageDiffLastWCUT { get; set; }
    }
}
