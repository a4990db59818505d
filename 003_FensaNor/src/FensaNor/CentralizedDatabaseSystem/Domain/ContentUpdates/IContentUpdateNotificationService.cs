/*
 * Declares handler registration per exchange name: a typed Subscribe returning an IHubSubscription
 * handle, an untyped SubscribeAsync, and removal of an untyped handler by exchange name.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates
{
    public interface IContentUpdateNotificationService
    {
        IHubSubscription Subscribe<T>(string exchangeName, Func<T, Task> handler, CancellationToken cancellationToken = default);
        Task SubscribeAsync(string exchangeName, Func<object, Task> handler, CancellationToken cancellationToken = default);

        Task RemoveHandlerAsync(string exchangeName, Func<object, Task> handler);
    }
}
