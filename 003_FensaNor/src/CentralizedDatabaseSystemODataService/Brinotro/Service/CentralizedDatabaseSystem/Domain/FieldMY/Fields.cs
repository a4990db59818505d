namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FieldMY
{
    /// <summary>
    /// A day's field figures of the HIP platform.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyHIPFieldD : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A day's field figures of the FPSO.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyFPSOFieldD : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A month's field figures of the HIP platform.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyHIPFieldMY : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }

    /// <summary>
    /// A month's field figures of the FPSO.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyFPSOFieldMY : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }
}
