/*
 * Mediator facade that mirrors MediatR's sender and publisher operations: streaming requests,
 * publishing notifications and sending requests, each with an optional cancellation token. The
 * object-typed overloads allow dispatch when the request or notification type is known only at
 * runtime.
 */
using MediatR;
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Mediators;

public interface IScopedMediator
{
    IAsyncEnumerable<TResponse> CreateStream<TResponse>(IStreamRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken));
    IAsyncEnumerable<object?> CreateStream(object request, CancellationToken cancellationToken = default(CancellationToken));
    Task PublishAsync(object notification, CancellationToken cancellationToken = default(CancellationToken));
    Task PublishAsync<TNotification>(TNotification notification, CancellationToken cancellationToken = default(CancellationToken)) where TNotification : INotification;
    Task<TResponse> SendAsync<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default(CancellationToken));
    /// <summary>
    /// Overload for requests that implement IRequest with no response type, so it returns a bare
    /// Task.
    /// </summary>
    Task SendAsync<TRequest>(TRequest request, CancellationToken cancellationToken = default(CancellationToken)) where TRequest : IRequest;
    Task<object?> SendAsync(object request, CancellationToken cancellationToken = default(CancellationToken));
}
