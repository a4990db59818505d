namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// The first letter of each cause (but Production) starts the codes of its secondary causes.
    /// </summary>
    public enum DefermentDetailPrimaryCause
    {
        Well,
        Operations,
        Rotating,
        Process,
        External,
        Production,
    }
}
