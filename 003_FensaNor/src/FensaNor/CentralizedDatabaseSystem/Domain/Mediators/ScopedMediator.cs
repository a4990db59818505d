using MediatR;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Mediators
{
    /// <summary>
    /// A scoped proxy mediator that conveniently creates instances of <see cref="IServiceProvider" /> and invokes methods from <see cref="IMediator" /> using the scoped service provider.
    /// </summary>
    public class ScopedMediator : IScopedMediator
    {
        /// <summary>
        /// Root provider. Each call below opens its own scope from it, so scoped services are never
        /// shared between two calls.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Instantiates a new <see cref="ScopedMediator" />
        /// </summary>
        /// <param name="serviceProvider">the <see cref="IServiceProvider" /> instance</param>
        public ScopedMediator(IServiceProvider serviceProvider) => this.serviceProvider = serviceProvider;

        /// <summary>
        /// Asynchronously send a stream request to a single handler
        /// </summary>
        /// <typeparam name="TResponse">Response type</typeparam>
        /// <param name="request">Stream request</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>Async stream of responses</returns>
        public async IAsyncEnumerable<TResponse> CreateStream<TResponse>(IStreamRequest<TResponse> request, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var serviceScope = serviceProvider.CreateScope();

            await foreach (var item in serviceScope.ServiceProvider.GetService<IMediator>().CreateStream(request, cancellationToken))
                yield return item;
        }

        /// <summary>
        /// Asynchronously send a stream request to a single handler using dynamic dispatch
        /// </summary>
        /// <param name="request">Stream request</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>Async stream of objects</returns>
        public async IAsyncEnumerable<object> CreateStream(object request, [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            using var serviceScope = serviceProvider.CreateScope();

            await foreach (var item in serviceScope.ServiceProvider.GetService<IMediator>().CreateStream(request, cancellationToken))
                yield return item;
        }

        /// <summary>
        /// Asynchronously send a notification to multiple handlers
        /// </summary>
        /// <param name="notification">Notification object</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>A task that represents the publish operation.</returns>
        public async Task PublishAsync(object notification, CancellationToken cancellationToken = default)
        {
            // The scope is created per publish. Handlers resolved here get their own scoped
            // instances, which are disposed when this method returns.
            using var serviceScope = serviceProvider.CreateScope();

            // Awaiting inside the using keeps the scope alive until every handler has finished.
            // Returning the task unawaited would dispose the scope while handlers still run.
            // IMediator must be registered, since GetService returns null otherwise and this line
            // throws.
            await serviceScope.ServiceProvider.GetService<IMediator>().Publish(notification, cancellationToken);
        }

        /// <summary>
        /// Asynchronously send a notification to multiple handlers
        /// </summary>
        /// <param name="notification">Notification object</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>A task that represents the publish operation.</returns>
        public async Task PublishAsync<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification
        {
            using var serviceScope = serviceProvider.CreateScope();

            await serviceScope.ServiceProvider.GetService<IMediator>().Publish(notification, cancellationToken);
        }

        /// <summary>
        /// Asynchronously send a request to a single handler
        /// </summary>
        /// <typeparam name="TResponse">Response type</typeparam>
        /// <param name="request">Request object</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
        public async Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
        {
            // Same pattern as PublishAsync: one scope per request, disposed after the response
            // arrives.
            using var serviceScope = serviceProvider.CreateScope();

            // The await keeps the handler's scoped dependencies undisposed until its response is
            // ready.
            return await serviceScope.ServiceProvider.GetService<IMediator>().Send(request, cancellationToken);
        }

        /// <summary>
        /// Asynchronously send a request to a single handler
        /// </summary>
        /// <typeparam name="TRequest">Request type</typeparam>
        /// <param name="request">Request object</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>A task that represents the send operation.</returns>
        public async Task SendAsync<TRequest>(TRequest request, CancellationToken cancellationToken = default) where TRequest : IRequest
        {
            using var serviceScope = serviceProvider.CreateScope();

            // Awaited for the same reason, even though no value is returned.
            await serviceScope.ServiceProvider.GetService<IMediator>().Send(request, cancellationToken);
        }

        /// <summary>
        /// Asynchronously send a request to a single handler
        /// </summary>
        /// <param name="request">Request object</param>
        /// <param name="cancellationToken">Optional cancellation token</param>
        /// <returns>A task that represents the send operation. The task result contains the handler response</returns>
        public async Task<object> SendAsync(object request, CancellationToken cancellationToken = default)
        {
            using var serviceScope = serviceProvider.CreateScope();

            // Dynamic dispatch: the result is object, and the caller must cast it to the handler's
            // response type.
            return await serviceScope.ServiceProvider.GetService<IMediator>().Send(request, cancellationToken);
        }
    }
}
