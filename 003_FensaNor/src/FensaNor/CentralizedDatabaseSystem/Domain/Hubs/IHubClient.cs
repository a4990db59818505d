/*
 * Hub client typed by its configuration class; Subscribe binds one handler to several hub method
 * names.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

public interface IHubClient<T> where T : HubClientConfigurationsBase
{
    IHubSubscription Subscribe<TResponse>(ICollection<string> methodNames, Func<TResponse, Task> handler, CancellationToken cancellationToken = default);
}
