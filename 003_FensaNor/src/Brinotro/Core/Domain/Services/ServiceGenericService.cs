using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.Extensions.DependencyInjection;

namespace Brinotro.Core.Domain.Services;

/// <summary>
/// The generic service of T for callers that ask for IGenericService&lt;T&gt; alone: T's namespace
/// starts with "{Service}ODataService.", and the unit of work of that service is the one whose
/// interface is named "I{Service}UnitOfWork".
/// </summary>
public class ServiceGenericService<T> : GenericService<T> where T : class
{
    public ServiceGenericService(IServiceProvider serviceProvider)
        : base(UnitOfWorkOf(serviceProvider).Repository<T>())
    {
    }

    private static IUnitOfWork UnitOfWorkOf(IServiceProvider serviceProvider)
    {
        var @namespace = typeof(T).Namespace ?? string.Empty;
        var end = @namespace.IndexOf("ODataService.", StringComparison.Ordinal);
        var contract = end > 0
            ? DomainTypes.All.FirstOrDefault(type => type.IsInterface && type.Name == $"I{@namespace[..end]}UnitOfWork" && typeof(IUnitOfWork).IsAssignableFrom(type))
            : null;
        return contract is not null
            ? (IUnitOfWork)serviceProvider.GetRequiredService(contract)
            : throw new InvalidOperationException($"{typeof(T).FullName} belongs to no OData service with a unit of work.");
    }
}
