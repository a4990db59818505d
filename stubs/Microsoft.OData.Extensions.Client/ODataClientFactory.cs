// Stand-in for the Microsoft.OData.Extensions.Client package (not served here): AddODataClient(name)
// .AddHttpClient() and the client factory, so every OData context sends through the named HttpClient
// (and the message handlers that the program adds to it).
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Client;

namespace Microsoft.OData.Extensions.Client;

public interface IODataClientBuilder
{
    string Name { get; }
    IServiceCollection Services { get; }
}

public interface IODataClientFactory
{
    T CreateClient<T>(Uri serviceRoot, string name) where T : DataServiceContext;
}

internal sealed record ODataClientBuilder(string Name, IServiceCollection Services) : IODataClientBuilder;

internal sealed class ODataClientFactory(IHttpClientFactory httpClientFactory) : IODataClientFactory
{
    public T CreateClient<T>(Uri serviceRoot, string name) where T : DataServiceContext
    {
        var context = (T)Activator.CreateInstance(typeof(T), serviceRoot)!;
        context.HttpClientFactory = new NamedHttpClientFactory(httpClientFactory, name);
        return context;
    }

    /// <summary>Hands the context the named client whatever name the context asks for.</summary>
    private sealed class NamedHttpClientFactory(IHttpClientFactory inner, string name) : IHttpClientFactory
    {
        public HttpClient CreateClient(string _) => inner.CreateClient(name);
    }
}

public static class ODataClientServiceCollectionExtensions
{
    public static IODataClientBuilder AddODataClient(this IServiceCollection services, string name)
    {
        services.AddHttpClient();
        services.AddScoped<IODataClientFactory, ODataClientFactory>();
        return new ODataClientBuilder(name, services);
    }

    public static IHttpClientBuilder AddHttpClient(this IODataClientBuilder builder)
        => builder.Services.AddHttpClient(builder.Name);
}
