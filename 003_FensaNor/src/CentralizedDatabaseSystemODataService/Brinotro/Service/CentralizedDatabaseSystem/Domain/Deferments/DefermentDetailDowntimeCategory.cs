namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    /// <summary>
    /// PD planned, UPD unplanned deferment; the master deferment grid keeps the UNSCHEDULED events.
    /// </summary>
    public enum DefermentDetailDowntimeCategory
    {
        PD,
        UPD,
        UNSCHEDULED,
    }
}
