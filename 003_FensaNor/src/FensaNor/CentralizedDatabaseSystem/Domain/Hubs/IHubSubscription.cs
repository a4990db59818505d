/*
 * Async-disposable hub subscription that raises connection lifecycle events; StartAsync returns an
 * IHubSubscription, so starting can chain after subscribing.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

public interface IHubSubscription : IAsyncDisposable
{
    event Func<Exception, Task>? Closed;
    event Func<Exception?, Task>? Reconnecting;
    event Func<string?, Task>? Reconnected;

    Task<IHubSubscription> StartAsync(CancellationToken cancellationToken = default);
}
