/*
 * Lists the kinds of change an audit trail entry can record.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Core.Domain.AuditTrails
{
    public enum Action
    {
        None,
        Create,
        Update,

        Delete
    }
}
