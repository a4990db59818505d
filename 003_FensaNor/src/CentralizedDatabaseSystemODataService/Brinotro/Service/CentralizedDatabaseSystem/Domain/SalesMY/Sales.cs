namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SalesMY
{
    /// <summary>
    /// A day's sales of the HIP platform.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyHIPSale : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A day's sales of the FPSO.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class DailyFPSOSale : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }
    }

    /// <summary>
    /// A month's sales of the HIP platform.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyHIPSale : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }

    /// <summary>
    /// A month's sales of the FPSO.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyFPSOSale : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Date { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }
}
