/*
 * Routes content-update subscriptions for named exchanges through a hub client and keeps a list of
 * exchange, handler and subscription entries so that handlers can be detached later.
 * SubscribeAsync gets a subscription from Subscribe, records it and then starts it.
 * RemoveHandlerAsync disposes every recorded entry whose exchange name and delegate both match.
 * ContentUpdateHandler forwards data to a settable delegate, and the empty configurations class
 * only gives the hub client its own type parameter.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates
{
    /// <summary>
    /// Content updates of each exchange (an entity name) arrive through the content update hub;
    /// every handler added by SubscribeAsync holds its own subscription until RemoveHandlerAsync.
    /// </summary>
    public class ContentUpdateNotificationService : IContentUpdateNotificationService
    {
        private readonly IHubClient<ContentUpdateNotificationServiceConfigurations> hubClient;

        /// <summary>
        /// Each SubscribeAsync call adds an entry, so subscribing the same handler twice gives two
        /// entries, and RemoveHandlerAsync removes both together.
        /// </summary>
        private readonly List<(string ExchangeName, Func<object, Task> Handler, IHubSubscription Subscription)> handlers = new();

        public ContentUpdateNotificationService(IHubClient<ContentUpdateNotificationServiceConfigurations> hubClient)
        {
            this.hubClient = hubClient;
        }

        public IHubSubscription Subscribe<T>(string exchangeName, Func<T, Task> handler, CancellationToken cancellationToken = default)
            => hubClient.Subscribe(new[] { exchangeName }, handler, cancellationToken);

        public async Task SubscribeAsync(string exchangeName, Func<object, Task> handler, CancellationToken cancellationToken = default)
        {
            var subscription = Subscribe(exchangeName, handler, cancellationToken);
            // The entry is recorded before StartAsync, so a subscription whose start throws can
            // still be found and disposed by RemoveHandlerAsync.
            handlers.Add((exchangeName, handler, subscription));
            await subscription.StartAsync(cancellationToken);
        }

        public async Task RemoveHandlerAsync(string exchangeName, Func<object, Task> handler)
        {
            // ToList takes a snapshot because removing from the list while enumerating it directly
            // would throw InvalidOperationException; delegates match by delegate equality (same
            // method and target).
            foreach (var entry in handlers.Where(x => x.ExchangeName == exchangeName && x.Handler == handler).ToList())
            {
                handlers.Remove(entry);
                await entry.Subscription.DisposeAsync();
            }
        }
    }

    public class ContentUpdateHandler
    {
        public ContentUpdateHandler()
        {
        }

        public Func<object, Task> Handler { get; set; }

        /// <summary>
        /// Handler must be set before this is called; the returned task is the handler's own task.
        /// </summary>
        public Task OnContentUpdateAsync(object data)
        {
            // Content update process.
            return Handler.Invoke(data);
        }
    }
    public class ContentUpdateNotificationServiceConfigurations : HubClientConfigurationsBase
    {
    }
}
