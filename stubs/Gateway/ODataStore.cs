// Stand-in for the backend's OData databases: an empty in-memory store per service and entity set, filled by what the program writes.
using System.Reflection;
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Edm;

namespace Gateway;

/// <summary>The entities of every OData service, per service and entity set. One per gateway (a singleton).</summary>
public sealed class ODataStore
{
    public static readonly string[] Services =
        ["CentralizedDatabaseSystem", "View", "User", "Notification", "ManagementOfChange", "DataExtractor", "Report"];

    readonly Dictionary<string, IEdmModel> models = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, string> serviceOfPrefix = new(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<(string Service, Type Type), EntityList> lists = [];

    public ODataStore()
    {
        foreach (var service in Services)
        {
            var model = models[service] = ODataModel.Build(service);
            serviceOfPrefix[ODataModel.RoutePrefix(service)] = service;
            foreach (var type in ODataModel.EntityTypes(service))
                if (model.EntityContainer.FindEntitySet(ODataModel.EntitySetName(type)) is { } set)
                    lists[(service, type)] = new EntityList(type.GetProperty(set.EntityType.Key().First().Name));
        }
    }

    public IEdmModel Model(string service) => models[service];

    /// <summary>The service whose route prefix ("{service-lowercase}/odata") is given, or null.</summary>
    public string ServiceOf(string prefix) => prefix != null && serviceOfPrefix.TryGetValue(prefix, out var s) ? s : null;

    /// <summary>The entity types that have an entity set, with their service.</summary>
    public IEnumerable<(string Service, Type Type)> EntitySets => lists.Keys;

    /// <summary>The list holding the entity set of <paramref name="type"/> (or of its nearest base type) in the service, or null.</summary>
    public EntityList List(string service, Type type)
    {
        for (; type != null; type = type.BaseType)
            if (lists.TryGetValue((service, type), out var list)) return list;
        return null;
    }

    /// <summary>Seeds an entity into the service's store (its entity set is found from its type). A default key
    /// (empty Guid, 0, null/empty string) is replaced by a new one. Returns false if the key is already taken.</summary>
    public bool Add(string service, object entity) =>
        (List(service, entity.GetType()) ?? throw new ArgumentException($"{entity.GetType()} has no entity set in {service}.")).Add(entity);

    /// <summary>A snapshot of the entities of type <typeparamref name="T"/> in the service's store.</summary>
    public IReadOnlyList<T> All<T>(string service) => List(service, typeof(T))?.Snapshot().OfType<T>().ToList() ?? [];
}

/// <summary>One entity set's entities, guarded by a lock. Updates replace the stored object (copy on write),
/// so snapshots being serialized are never changed underneath.</summary>
public sealed class EntityList(PropertyInfo key)
{
    static readonly MethodInfo Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    readonly List<object> items = [];

    public object[] Snapshot() { lock (items) return items.ToArray(); }

    public object Find(object id) { lock (items) return items.Find(e => Equals(key.GetValue(e), Normalize(id))); }

    public bool Add(object entity)
    {
        lock (items)
        {
            var id = key.GetValue(entity);
            if (IsDefault(id)) key.SetValue(entity, NewId());
            else if (items.Exists(e => Equals(key.GetValue(e), id))) return false;
            items.Add(entity);
            return true;
        }
    }

    /// <summary>Replaces the entity with the key by <paramref name="entity"/> (given that key); false when missing.</summary>
    public bool Replace(object id, object entity)
    {
        key.SetValue(entity, Normalize(id));
        lock (items)
        {
            var index = items.FindIndex(e => Equals(key.GetValue(e), Normalize(id)));
            if (index < 0) return false;
            items[index] = entity;
            return true;
        }
    }

    /// <summary>Applies <paramref name="change"/> to a copy of the entity with the key and stores the copy; null when missing.</summary>
    public object Update(object id, Action<object> change)
    {
        lock (items)
        {
            var index = items.FindIndex(e => Equals(key.GetValue(e), Normalize(id)));
            if (index < 0) return null;
            var copy = Clone.Invoke(items[index], null);
            change(copy);
            key.SetValue(copy, Normalize(id)); // the key stays
            return items[index] = copy;
        }
    }

    public bool Remove(object id) { lock (items) return items.RemoveAll(e => Equals(key.GetValue(e), Normalize(id))) > 0; }

    Type KeyType => Nullable.GetUnderlyingType(key.PropertyType) ?? key.PropertyType;

    object Normalize(object id) => id == null || id.GetType() == KeyType ? id
        : KeyType == typeof(Guid) ? Guid.Parse(id.ToString()) : Convert.ChangeType(id, KeyType);

    static bool IsDefault(object id) => id switch
    {
        null => true,
        string s => s.Length == 0,
        _ => id.Equals(Activator.CreateInstance(id.GetType())),
    };

    object NewId()
    {
        if (KeyType == typeof(Guid)) return Guid.NewGuid();
        if (KeyType == typeof(string)) return Guid.NewGuid().ToString();
        var max = items.Select(e => Convert.ToInt64(key.GetValue(e))).DefaultIfEmpty(0).Max();
        return Convert.ChangeType(max + 1, KeyType);
    }
}
