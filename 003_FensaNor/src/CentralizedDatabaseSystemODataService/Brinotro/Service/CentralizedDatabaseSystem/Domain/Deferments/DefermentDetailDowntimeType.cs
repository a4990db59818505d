namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// The codes of DefermentDetailDowntimeTypeUI; the first letter (P or U) follows the downtime category.
    /// </summary>
    public enum DefermentDetailDowntimeType
    {
        PD1,
        PD2,
        PD3,
        UPD1,
        UPD2,
    }
}
