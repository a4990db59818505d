namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI
{
    /// <summary>
    /// A raw well test as the well test and Prosper calls take and give it: the averaged test
    /// data of one well test over its time window.
    /// </summary>
    public class DailyRawWellTest
    {
        public long Id { get; set; }

        public long? DailyWellTestId { get; set; }

        public string WellName { get; set; }

        public string WellTestName { get; set; }

        public DateTimeOffset Date { get; set; }

        public DateTimeOffset? TestStartDate { get; set; }

        public TimeSpan? TestStartTime { get; set; }

        public TimeSpan? TestEndTime { get; set; }

        public TimeSpan? Duration { get; set; }

        public string Remark { get; set; }

        public decimal? Choke { get; set; }

        public decimal? Whp { get; set; }

        public decimal? Wht { get; set; }

        public decimal? GasTestRate { get; set; }

        public decimal? CondyTestRate { get; set; }

        public decimal? ProduceWater { get; set; }

        public decimal? WaterCut { get; set; }

        public decimal? Cgr { get; set; }

        public decimal? Wgr { get; set; }

        public decimal? FlowlinePressure { get; set; }

        public decimal? FlowlineTemperature { get; set; }

        public decimal? TestSeparatorPressure { get; set; }

        public decimal? GasTestTemperature { get; set; }
    }

    /// <summary>
    /// The well whose tests on the given day get the next well test name.
    /// </summary>
    public class UpdateWellTestName
    {
        public string WellName { get; set; }

        public DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// What a well test validation update does to the listed validations.
    /// </summary>
    public enum UpdateActionEnum
    {
        AcceptedForInfo = 0,
        AcceptedForAllocation = 1,
        Reject = 2,
        RunWithGasModel = 3,
    }

    /// <summary>
    /// The section of the daily HIP fiscal metering report an action applies to.
    /// </summary>
    public enum DailyHIPFiscalMeteringReportSection
    {
        DailyGasMetering = 1,
        DailyMassComponentData = 2,
        DailyOilMetering = 3,
        DailyGasChromatographyAnalysisData = 4,
        HIPLabReport = 5
    }

    /// <summary>
    /// How the historian reduces readings to samples; the program passes none.
    /// </summary>
    public enum ReductionData
    {
    }

    public class KeyValuePairOfStringAndString
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// One reading of a historian tag.
    /// </summary>
    public class UniformanceResponse
    {
        public string TagName { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public double? Value { get; set; }
    }

    /// <summary>
    /// The state of the task the service ran for a call; Exception holds its failure.
    /// </summary>
    public class Task
    {
        public int Id { get; set; }

        public TaskStatus Status { get; set; }

        public bool IsCompletedSuccessfully { get; set; }

        public AggregateException Exception { get; set; }
    }

    public class AggregateException
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A call answered with a status other than success.
    /// </summary>
    public class ApiException : System.Exception
    {
        public ApiException(string message, int statusCode, string response) : base(message)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public int StatusCode { get; }

        public string Response { get; }
    }
}
