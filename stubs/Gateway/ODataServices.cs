// Stand-in for the backend's OData services: one generic controller per entity set, served from ODataStore at /{service}/odata/{EntitySet}.
using System.Reflection;
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.OData;
using Microsoft.AspNetCore.OData.Deltas;
using Microsoft.AspNetCore.OData.Extensions;
using Microsoft.AspNetCore.OData.Query;
using Microsoft.AspNetCore.OData.Results;
using Microsoft.AspNetCore.OData.Routing.Controllers;
using Microsoft.AspNetCore.OData.Routing.Conventions;
using Microsoft.AspNetCore.OData.Routing.Template;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;

namespace Gateway;

public static class ODataServices
{
    /// <summary>Adds the store, the controllers and one OData route component per service (prefix "{service}/odata").</summary>
    public static void AddODataServices(this IServiceCollection services)
    {
        var store = new ODataStore();
        services.AddSingleton(store);
        // entities are lenient: a non-nullable reference property is not implicitly [Required]
        services.AddControllers(mvc => mvc.SuppressImplicitRequiredAttributeForNonNullableReferenceTypes = true)
            .ConfigureApplicationPartManager(parts => parts.FeatureProviders.Add(new EntitySetControllers(store)))
            .AddOData(options =>
            {
                options.EnableQueryFeatures().Conventions.Add(new EntitySetRouting(store));
                foreach (var service in ODataStore.Services)
                    options.AddRouteComponents(ODataModel.RoutePrefix(service), store.Model(service));
            });
    }
}

/// <summary>Makes <see cref="EntitySetController{T}"/> concrete for every entity type that has an entity set.</summary>
sealed class EntitySetControllers(ODataStore store) : IApplicationFeatureProvider<ControllerFeature>
{
    public void PopulateFeature(IEnumerable<ApplicationPart> parts, ControllerFeature feature)
    {
        foreach (var type in store.EntitySets.Select(s => s.Type).Distinct())
        {
            var controller = typeof(EntitySetController<>).MakeGenericType(type).GetTypeInfo();
            if (!feature.Controllers.Contains(controller)) feature.Controllers.Add(controller);
        }
    }
}

/// <summary>Routes EntitySetController&lt;T&gt; under a route prefix only when T has an entity set in that prefix's service
/// (so equal set names in two services stay apart): Get/Post on ~/Set (and ~/Set/$count), GetByKey/Put/Patch/Delete on ~/Set({key}).</summary>
sealed class EntitySetRouting(ODataStore store) : IODataControllerActionConvention
{
    public int Order => -1000; // before the built-in conventions

    public bool AppliesToController(ODataControllerActionContext context) => SetOf(context) != null;

    public bool AppliesToAction(ODataControllerActionContext context)
    {
        var (method, withKey) = context.Action.ActionName switch
        {
            "Get" => ("Get", false),
            "Post" => ("Post", false),
            "GetByKey" => ("Get", true),
            "Put" => ("Put", true),
            "Patch" => ("Patch", true),
            "Delete" => ("Delete", true),
            _ => (null, false),
        };
        if (method == null) return false;
        var set = SetOf(context);
        ODataSegmentTemplate last = withKey ? new KeySegmentTemplate(
            new Dictionary<string, string> { [set.EntityType.Key().First().Name] = "{key}" }, set.EntityType, set) : null;
        context.Action.AddSelector(method, context.Prefix, context.Model,
            new ODataPathTemplate(new[] { new EntitySetSegmentTemplate(set), last }.Where(s => s != null)), context.Options?.RouteOptions);
        if (method == "Get" && !withKey)
            context.Action.AddSelector(method, context.Prefix, context.Model,
                new ODataPathTemplate(new EntitySetSegmentTemplate(set), CountSegmentTemplate.Instance), context.Options?.RouteOptions);
        return true;
    }

    IEdmEntitySet SetOf(ODataControllerActionContext context)
    {
        var type = context.Controller.ControllerType;
        if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(EntitySetController<>)) return null;
        var service = store.ServiceOf(context.Prefix);
        var entityType = type.GetGenericArguments()[0];
        return service != null && store.EntitySets.Contains((service, entityType))
            ? context.Model.EntityContainer.FindEntitySet(ODataModel.EntitySetName(entityType))
            : null;
    }
}

/// <summary>Serves one entity set of the service whose route prefix the request came in on.</summary>
public sealed class EntitySetController<T>(ODataStore store) : ODataController where T : class
{
    EntityList List => store.List(store.ServiceOf(HttpContext.ODataFeature().RoutePrefix), typeof(T));

    object Key => HttpContext.ODataFeature().Path.OfType<KeySegment>().Last().Keys.First().Value;

    [EnableQuery(MaxExpansionDepth = 8)]
    public IActionResult Get() => Ok(List.Snapshot().OfType<T>().AsQueryable());

    [EnableQuery(MaxExpansionDepth = 8)]
    public IActionResult GetByKey() => List.Find(Key) is T entity ? Ok(SingleResult.Create(new[] { entity }.AsQueryable())) : NotFound();

    public IActionResult Post([FromBody] T entity)
    {
        if (entity == null) return BadRequest(ModelState);
        return List.Add(entity) ? Created(entity) : Conflict("An entity with this key exists already.");
    }

    public IActionResult Put([FromBody] T entity)
    {
        if (entity == null) return BadRequest(ModelState);
        return List.Replace(Key, entity) ? Updated(entity) : NotFound();
    }

    public IActionResult Patch([FromBody] Delta<T> delta)
    {
        if (delta == null) return BadRequest(ModelState);
        return List.Update(Key, entity => delta.Patch((T)entity)) is T updated ? Updated(updated) : NotFound();
    }

    public IActionResult Delete() => List.Remove(Key) ? NoContent() : NotFound();
}
