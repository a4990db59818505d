namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI {
    /// <summary>Daily Production Operations Report Status. Known values are: Pending, Rejected, Approved.</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public enum DailyProductionOperationsReportStatus
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Pending")]
        Pending = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Rejected")]
        Rejected = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Approved")]
        Approved = 2,

    }
}
