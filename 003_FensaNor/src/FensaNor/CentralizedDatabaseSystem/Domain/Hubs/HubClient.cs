/*
 * Builds one SignalR connection per subscription, with every given hub method bound to a single
 * handler. The connection is handed back unstarted, wrapped in a subscription, so callers start
 * it, listen to its events and dispose it.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Options;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

/// <summary>
/// Each subscription is its own SignalR connection to the hub at the configured Url, opened by
/// StartAsync and closed when the subscription is disposed.
/// </summary>
public class HubClient<T> : IHubClient<T> where T : HubClientConfigurationsBase
{
    private readonly T configurations;

    /// <summary>
    /// IOptions yields one value, read here once; a later change to the Url reaches no existing
    /// client.
    /// </summary>
    public HubClient(IOptions<T> options) => configurations = options.Value;

    public IHubSubscription Subscribe<TResponse>(ICollection<string> methodNames, Func<TResponse, Task> handler, CancellationToken cancellationToken = default)
    {
        // Automatic reconnect uses the library's default delays of 0, 2, 10 and 30 seconds, then
        // gives up and raises Closed.
        var connection = new HubConnectionBuilder().WithUrl(configurations.Url).WithAutomaticReconnect().Build();
        foreach (var methodName in methodNames)
        {
            // Handlers are bound before StartAsync, so no message arriving after the start is
            // missed.
            connection.On(methodName, handler);
        }

        return new HubSubscription(connection);
    }

    private sealed class HubSubscription(HubConnection connection) : IHubSubscription
    {
        public event Func<Exception, Task> Closed { add => connection.Closed += value; remove => connection.Closed -= value; }

        public event Func<Exception, Task> Reconnecting { add => connection.Reconnecting += value; remove => connection.Reconnecting -= value; }

        public event Func<string, Task> Reconnected { add => connection.Reconnected += value; remove => connection.Reconnected -= value; }

        public async Task<IHubSubscription> StartAsync(CancellationToken cancellationToken = default)
        {
            await connection.StartAsync(cancellationToken);
            return this;
        }

        public ValueTask DisposeAsync() => connection.DisposeAsync();
    }
}
