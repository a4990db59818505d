namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation
{
    /// <summary>
    /// Where a well test stands: opened, final, accepted (for information or allocation) or
    /// rejected.
    /// </summary>
    public enum StatusEnum
    {
        Opened = 0,
        FINAL = 1,
        AcceptedForInfo = 2,
        AcceptedForAllocation = 3,
        Rejected = 4,
    }

    /// <summary>
    /// The meter a raw well test was read from.
    /// </summary>
    public enum RawWellTestTypeEnum
    {
        Surface = 0,
        MPFM = 1,
        PM = 2,
    }

    /// <summary>
    /// The well's production activity while it was tested.
    /// </summary>
    public enum ProductionActivityStatusValue
    {
        ST0_UPT = 0,
        ST1_Shut_in = 1,
        ST7_PLANNED_SHUTDOWN = 7,
    }
}
