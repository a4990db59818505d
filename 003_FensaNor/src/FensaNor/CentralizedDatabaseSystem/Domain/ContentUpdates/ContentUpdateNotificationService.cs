using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates
{
    /// <summary>
    /// Forwards content-update notices to whatever delegate is assigned to Handler.
    /// </summary>
    public class ContentUpdateHandler
    {
        public ContentUpdateHandler()
        {
        }

        public Func<object, Task> Handler { get; set; }

        public Task OnContentUpdateAsync(object data)
        {
            // Content update process.
            return Handler.Invoke(data);
        }
    }
    /// <summary>
    /// Adds no settings beyond the base hub client configuration.
    /// </summary>
    public class ContentUpdateNotificationServiceConfigurations : HubClientConfigurationsBase
    {
    }
}
