/*
 * Registers a named OData client whose HttpClient sends each request through four delegating
 * handlers. HttpClientFactory makes the first added handler the outermost, so a request passes
 * FixedUrlHandler, CreateActivityHandler, ODataEnumHandler, then AuthorizationMessageHandler.
 */
using FensaNor.CentralizedDatabaseSystem.Handlers;
using AuthorizationMessageHandler = FensaNor.CentralizedDatabaseSystem.Handlers.AuthorizationMessageHandler;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Extensions.Client;

namespace FensaNor.CentralizedDatabaseSystem.Extensions;

public static class ODataClientExtensions
{
    public static IServiceCollection AddODataHttpClient(
        this IServiceCollection services,
        string name)
        => services.AddODataClient(name)
            .AddHttpClient()
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<CreateActivityHandler>()
            .AddHttpMessageHandler<ODataEnumHandler>()
            .AddHttpMessageHandler<AuthorizationMessageHandler>()
            .Services;
}
