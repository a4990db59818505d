/*
 * Whether a deferment event is Open (0) or Closed (1).
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments
{
    public enum DefermentDetailStatus
    {
        Open,
        Closed,
    }
}
