/*
 * Wraps the rest of the HTTP handler pipeline in a diagnostics Activity named SendAsync.
 */
using System.Diagnostics;

namespace FensaNor.CentralizedDatabaseSystem.Handlers;

public class CreateActivityHandler : DelegatingHandler
{
    private readonly ILogger<CreateActivityHandler> _logger;

    public CreateActivityHandler(ILogger<CreateActivityHandler> logger)
    {
        _logger = logger;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // The using declaration stops the activity only after the awaited response returns, so it
        // spans the whole downstream send.
        using var activity = new Activity(nameof(SendAsync))
            .Start();

        return await base.SendAsync(request, cancellationToken);
    }
}
