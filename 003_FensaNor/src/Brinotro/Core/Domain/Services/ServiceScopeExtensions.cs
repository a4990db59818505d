using Microsoft.Extensions.DependencyInjection;

namespace Brinotro.Core.Domain.Services;

public static class ServiceScopeExtensions
{
    /// <summary>
    /// The generic service of T in the OData service that T's namespace names.
    /// </summary>
    public static IGenericService<T> GetGenericService<T>(this IServiceScope serviceScope) where T : class
        => serviceScope.ServiceProvider.GetRequiredService<IGenericService<T>>();
}
