/*
 * Models one raw well test reading as an OData client entity keyed by Id that also serves as
 * IWellTest and IEntity. It stores the test day as Edm.Date, the optional start and end dates as
 * DateTimeOffsets, and the start and end times as TimeSpans. Each has a UI property, kept out of
 * the payload, that converts to and from System.DateTime. The readings are nullable decimals, and
 * flags plus the DailyWellTestId link mark the meter kind, exclusion and the related daily test.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation
{
    /// <summary>
    /// One reading of a well test's raw data (surface, MPFM or PM meter) at a time of day; the well test's average is taken over a window of them.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyRawWellTest : global::Microsoft.OData.Client.BaseEntityType, global::FensaNor.CentralizedDatabaseSystem.Domain.ConnectedServices.CentralizedDatabaseSystemODataService.IWellTest, global::FensaNor.CentralizedDatabaseSystem.Domain.Interfaces.IEntity
    {
        public long Id { get; set; }

        public string WellName { get; set; }

        public string WellTestName { get; set; }

        public global::Microsoft.OData.Edm.Date Date { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime DateUI
        {
            // Same handling as the accepted-test date: midnight of the stored day with an
            // unspecified Kind, and writing keeps only year, month and day.
            get => new global::System.DateTime(Date.Year, Date.Month, Date.Day);
            set => Date = value;
        }

        public RawWellTestTypeEnum? RawWellTestType { get; set; }

        public StatusEnum Status { get; set; }

        public long? DailyWellTestId { get; set; }

        public bool IsMPFM { get; set; }

        public bool IsExcludedValidation { get; set; }

        public global::System.DateTimeOffset? TestStartDate { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime? TestStartDateUI
        {
            // Returns the calendar date in the stored offset's own clock with the time cut off; no
            // conversion to local time or UTC takes place.
            get => TestStartDate?.Date;
            // Writing stores midnight of the chosen day at offset +00:00, so a value of 17:45 on
            // some day saves as 00:00+00:00 of that same day. This differs from the
            // ToUniversalTime conversion the daily entities use.
            set => TestStartDate = value is { } date ? new global::System.DateTimeOffset(date.Date, global::System.TimeSpan.Zero) : null;
        }

        public global::System.DateTimeOffset? TestEndDate { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime? TestEndDateUI
        {
            get => TestEndDate?.Date;
            set => TestEndDate = value is { } date ? new global::System.DateTimeOffset(date.Date, global::System.TimeSpan.Zero) : null;
        }

        public global::System.TimeSpan? TestStartTime { get; set; }

        [global::Microsoft.OData.Client.IgnoreClientProperty]
        public global::System.DateTime? TestStartTimeUI
        {
            // Shows the time of day on DateTime.MinValue's day; the setter keeps only TimeOfDay
            // and drops whatever date the UI attaches.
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

        public global::System.TimeSpan? Duration { get; set; }

        /// <summary>
        /// Period is a span separate from Duration; nothing in this class relates the two or
        /// derives either from the start and end values.
        /// </summary>
        public global::System.TimeSpan? Period { get; set; }

        public string Remark { get; set; }

        public decimal? ExtractionAccuracy { get; set; }

        public decimal? Choke { get; set; }

        public decimal? WHP { get; set; }

        public decimal? WHT { get; set; }

        public decimal? GasTestRate { get; set; }

        public decimal? CondyTestRate { get; set; }

        public decimal? ProduceWater { get; set; }

        public decimal? WaterCut { get; set; }

        public decimal? CGR { get; set; }

        public decimal? WGR { get; set; }

        public decimal? FlowlinePressure { get; set; }

        public decimal? FlowlineTemperature { get; set; }

        public decimal? TestSeparatorPressure { get; set; }

        public decimal? GasTestTemperature { get; set; }

        public decimal? MPFMPressure { get; set; }

        public decimal? MPFMTemperature { get; set; }

        public decimal? HighFrequencyFI2001A { get; set; }

        public decimal? LowFrequencyFI2001B { get; set; }

        public decimal? DeltaPressureSandFilter { get; set; }
    }
}
