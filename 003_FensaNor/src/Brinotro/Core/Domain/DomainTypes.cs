namespace Brinotro.Core.Domain;

/// <summary>
/// The types of the Domain assembly, which holds the OData client entities of every service. The
/// OData model and the contexts look types up here by their full name.
/// </summary>
public static class DomainTypes
{
    private static readonly Dictionary<string, Type> byFullName = typeof(DomainTypes).Assembly.GetTypes()
        .Where(type => type.FullName is not null)
        .ToDictionary(type => type.FullName);

    public static IEnumerable<Type> All => byFullName.Values;

    /// <summary>
    /// Returns null for a name that no type of the Domain assembly has.
    /// </summary>
    public static Type? Find(string fullName) => byFullName.GetValueOrDefault(fullName);
}
