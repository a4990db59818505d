namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir
{
    /// <summary>
    /// A month's figures of one reservoir.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyReservoir : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }

    /// <summary>
    /// A month's production of one reservoir.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyReservoirProduction : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Month { get; set; }
    }

    /// <summary>
    /// A month's production of one well.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyWellProduction : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Month { get; set; }

        public string WellName { get; set; }
    }

    /// <summary>
    /// A month's accepted test of one well.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class MonthlyWellTest : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public System.DateTimeOffset Month { get; set; }

        public string WellName { get; set; }
    }
}
