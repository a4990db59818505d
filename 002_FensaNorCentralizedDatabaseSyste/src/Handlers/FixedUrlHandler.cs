/*
 * Rewrites outgoing requests to the configured gateway host while keeping each request's own path
 * and query.
 */
using FensaNor.CentralizedDatabaseSystem.Configurations;
using Microsoft.Extensions.Options;

namespace FensaNor.CentralizedDatabaseSystem.Handlers;

public class FixedUrlHandler(IOptions<GatewayConfigurations> gatewayConfigurations) : DelegatingHandler()
{
    private readonly GatewayConfigurations gatewayConfigurations = gatewayConfigurations.Value;

    protected override Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // Requests pass unchanged when they have no URI or the gateway URL is blank.
        if (request.RequestUri is not null && !string.IsNullOrWhiteSpace(gatewayConfigurations.Url))
        {
            var currentUri = request.RequestUri;

            var fixedUri = new Uri(gatewayConfigurations.Url);

            // PathAndQuery starts with a slash, so any path inside the gateway URL is replaced; a
            // request for /odata/Users?$top=5 keeps that path and query under the gateway's
            // scheme, host and port.
            request.RequestUri = new Uri(fixedUri, currentUri.PathAndQuery);
        }
        return base.SendAsync(request, cancellationToken);
    }
}
