using System.Collections.Concurrent;
using Microsoft.OData.Client;
using Microsoft.OData.Edm;
using Microsoft.OData.Extensions.Client;

namespace Brinotro.Core.Domain.UnitOfWorks;

/// <summary>
/// A unit of work over one OData service, with its own context. The context sends through the
/// HttpClient named after the service in lower case (e.g. "user"), so the program's message
/// handlers move each request from http://localhost/{service}/odata/ to the gateway.
/// </summary>
public abstract class ODataUnitOfWork : IUnitOfWork
{
    private static readonly ConcurrentDictionary<string, IEdmModel> models = new();

    private readonly DataServiceContext context;

    /// <param name="service">The service name as the model knows it, e.g. "CentralizedDatabaseSystem".</param>
    protected ODataUnitOfWork(IODataClientFactory clientFactory, string service)
    {
        context = clientFactory.CreateClient<DataServiceContext>(new Uri($"http://localhost/{ODataModel.RoutePrefix(service)}/"), service.ToLowerInvariant());
        context.Format.UseJson(models.GetOrAdd(service, ODataModel.Build));
        // Model type names are the full names of the client classes.
        context.ResolveName = type => type.FullName;
        context.ResolveType = DomainTypes.Find;
        // Queries give fresh objects that the context forgets; writes attach the item only for the
        // time of the save.
        context.MergeOption = MergeOption.NoTracking;
        // Where(x => x.Id == id) becomes $filter, so a missing key gives no row instead of 404.
        context.KeyComparisonGeneratesFilterQuery = true;
        // The service answers inserts and updates with the stored entity, which is copied back
        // into the saved item.
        context.AddAndUpdateResponsePreference = DataServiceResponsePreference.IncludeContent;
    }

    public IGenericRepository<T> Repository<T>() where T : class => new ODataRepository<T>(context);
}
