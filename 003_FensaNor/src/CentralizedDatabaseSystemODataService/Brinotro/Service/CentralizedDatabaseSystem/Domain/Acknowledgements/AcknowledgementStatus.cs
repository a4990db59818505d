/*
 * States an acknowledgement can take, from Undefined to Acknowledged, Rejected, Hidden or Deleted.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements
{
    public enum AcknowledgementStatus
    {
        Undefined,
        None,
        Acknowledged,
        Rejected,
        Hidden,
        Deleted
    }
}
