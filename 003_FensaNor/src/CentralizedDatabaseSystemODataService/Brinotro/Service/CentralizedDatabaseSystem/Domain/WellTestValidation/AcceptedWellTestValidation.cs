/*
 * Describes an accepted well test as an OData client entity keyed by Id. The date is stored in
 * OData's date-only form and the start and end times as time spans. Each has a UI property, kept
 * out of the payload, that turns it into a System.DateTime and back.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation
{
    /// <summary>
    /// A well test accepted in validation (for information or allocation), as the well test summary and database take it.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class AcceptedWellTestValidation : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public string WellName { get; set; }

        public string WellTestName { get; set; }

        /// <summary>
        /// Edm.Date holds only year, month and day; no time of day or offset is stored.
        /// </summary>
        public global::Microsoft.OData.Edm.Date Date { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime DateUI
        {
            // Builds midnight of the stored day with an unspecified Kind and no time-zone shift;
            // the setter's implicit conversion to Edm.Date drops any time of day.
            get => new global::System.DateTime(Date.Year, Date.Month, Date.Day);
            set => Date = value;
        }

        public long? WellTestValidationId { get; set; }

        public StatusEnum Status { get; set; }

        public global::System.TimeSpan? TestStartTime { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime? TestStartTimeUI
        {
            // The time of day is shown as DateTime.MinValue plus the span, so 14:30 reads as 14:30
            // on that day. The setter keeps only TimeOfDay, so any date the UI attaches is
            // discarded.
            get => TestStartTime is { } time ? new global::System.DateTime(time.Ticks) : null;
            set => TestStartTime = value?.TimeOfDay;
        }

        public global::System.TimeSpan? TestEndTime { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime? TestEndTimeUI
        {
            get => TestEndTime is { } time ? new global::System.DateTime(time.Ticks) : null;
            set => TestEndTime = value?.TimeOfDay;
        }

        /// <summary>
        /// Stored as given; nothing in this class derives it from TestStartTime and TestEndTime.
        /// </summary>
        public global::System.TimeSpan? Duration { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// A non-nullable double, unlike the nullable decimals around it, so a row without this
        /// value holds 0.
        /// </summary>
        public double WHSPWHP { get; set; }

        public decimal? Choke { get; set; }

        public decimal? WHP { get; set; }

        public decimal? WHT { get; set; }

        public decimal? WHSP { get; set; }

        public decimal? THT { get; set; }

        public decimal? GasTestRate { get; set; }

        public decimal? CondyTestRate { get; set; }

        public decimal? ProdWater { get; set; }

        public decimal? Water { get; set; }

        public decimal? WCUT { get; set; }

        public decimal? CGR { get; set; }

        public decimal? WGR { get; set; }

        public decimal? Sand { get; set; }

        public decimal? DHGP { get; set; }

        public decimal? ResPress { get; set; }

        public decimal? FlowlinePressure { get; set; }

        public decimal? FlowlineTemperature { get; set; }

        public decimal? TestSeparatorPressure { get; set; }

        public decimal? TestSeparatorTemperature { get; set; }
    }
}
