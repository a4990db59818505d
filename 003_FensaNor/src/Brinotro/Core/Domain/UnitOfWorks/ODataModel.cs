using Microsoft.OData.Client;
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;

namespace Brinotro.Core.Domain.UnitOfWorks;

/// <summary>
/// The EDM model of one OData service (e.g. "User", "CentralizedDatabaseSystem"), built from the
/// entity classes of the Domain assembly. The client contexts and the stand-in gateway both use
/// it, so both sides agree on type names (namespace and class name) and entity set names.
/// </summary>
public static class ODataModel
{
    /// <summary>
    /// The public classes whose namespace starts with "{service}ODataService." and that have an Id
    /// property. Of two classes with the same name only the first by full name is taken, so every
    /// entity set name is used once.
    /// </summary>
    public static IEnumerable<Type> EntityTypes(string service) => DomainTypes.All
        .Where(type => type.IsClass && type.IsPublic && !type.IsAbstract && !type.IsGenericType)
        .Where(type => type.Namespace?.StartsWith(service + "ODataService.", StringComparison.OrdinalIgnoreCase) == true)
        .Where(type => type.GetProperties().Any(property => property.Name == "Id"))
        .OrderBy(type => type.FullName, StringComparer.Ordinal)
        .DistinctBy(EntitySetName);

    public static string EntitySetName(Type type) => type.Name;

    /// <summary>
    /// The route of the service below the gateway, e.g. "user/odata".
    /// </summary>
    public static string RoutePrefix(string service) => $"{service.ToLowerInvariant()}/odata";

    /// <summary>
    /// One entity set per entity type. Properties the OData client ignores ([IgnoreClientProperty],
    /// the ...UI wrappers) are left out of the model as well, so the service never sends them.
    /// </summary>
    public static IEdmModel Build(string service)
    {
        var builder = new ODataConventionModelBuilder
        {
            OnModelCreating = conventions =>
            {
                foreach (var structuralType in conventions.StructuralTypes)
                {
                    foreach (var property in structuralType.Properties.Select(p => p.PropertyInfo).ToList())
                    {
                        if (property.IsDefined(typeof(IgnoreClientPropertyAttribute), true))
                        {
                            structuralType.RemoveProperty(property);
                        }
                    }
                }
            },
        };

        foreach (var type in EntityTypes(service))
        {
            builder.AddEntitySet(EntitySetName(type), builder.AddEntityType(type));
        }

        return builder.GetEdmModel();
    }
}
