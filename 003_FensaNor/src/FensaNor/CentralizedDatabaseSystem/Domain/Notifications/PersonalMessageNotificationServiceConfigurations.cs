/*
 * Settings for the personal message hub client, adding nothing to the inherited Url.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications
{
    public class PersonalMessageNotificationServiceConfigurations : HubClientConfigurationsBase
    {
    }
}
