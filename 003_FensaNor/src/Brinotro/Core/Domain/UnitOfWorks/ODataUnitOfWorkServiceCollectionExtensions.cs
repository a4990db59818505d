using Brinotro.Core.Domain.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Brinotro.Core.Domain.UnitOfWorks;

public static class ODataUnitOfWorkServiceCollectionExtensions
{
    /// <summary>
    /// Registers, scoped, every class X of the Domain assembly whose name ends in "UnitOfWork" or
    /// "ODataClient" as its interface IX, then the generic services: IUnitGenericService&lt;T,
    /// TUnitOfWork&gt; and IGenericService&lt;T&gt; (whose unit of work follows T's namespace).
    /// The named HttpClients of the services are not registered here.
    /// </summary>
    public static IServiceCollection AddODataUnitOfWorks(this IServiceCollection services)
    {
        var classes = DomainTypes.All
            .Where(type => type.IsClass && !type.IsAbstract && (type.Name.EndsWith("UnitOfWork") || type.Name.EndsWith("ODataClient")));
        foreach (var type in classes)
        {
            foreach (var contract in type.GetInterfaces().Where(contract => contract.Name == "I" + type.Name))
            {
                services.AddScoped(contract, type);
            }
        }

        services.AddScoped(typeof(IUnitGenericService<,>), typeof(UnitGenericService<,>));
        services.AddScoped(typeof(IGenericService<>), typeof(ServiceGenericService<>));
        return services;
    }
}
