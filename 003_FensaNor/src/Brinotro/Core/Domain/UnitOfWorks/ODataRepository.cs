using Microsoft.OData.Client;

namespace Brinotro.Core.Domain.UnitOfWorks;

/// <summary>
/// The entity set of T in one context; the set is named after the class (ODataModel.EntitySetName).
/// </summary>
public class ODataRepository<T> : IGenericRepository<T> where T : class
{
    private static readonly string entitySetName = ODataModel.EntitySetName(typeof(T));

    private readonly DataServiceContext context;

    public ODataRepository(DataServiceContext context) => this.context = context;

    /// <summary>
    /// A DataServiceQuery: Where, OrderBy, Skip, Take and Select become $filter, $orderby, $skip,
    /// $top and $select.
    /// </summary>
    public IQueryable<T> Get() => context.CreateQuery<T>(entitySetName);

    /// <summary>
    /// POST of the item.
    /// </summary>
    public Task<T> InsertAsync(T item) => SaveAsync(item, () => context.AddObject(entitySetName, item));

    /// <summary>
    /// PATCH with every property of the item. The request goes to the key the item carries, which
    /// callers pass again as id.
    /// </summary>
    public Task<T> UpdateAsync(T item, object id) => SaveAsync(item, () =>
    {
        context.AttachTo(entitySetName, item);
        context.UpdateObject(item);
    });

    /// <summary>
    /// DELETE of the entity with the item's key.
    /// </summary>
    public Task DeleteAsync(T item) => SaveAsync(item, () =>
    {
        context.AttachTo(entitySetName, item);
        context.DeleteObject(item);
    });

    private async Task<T> SaveAsync(T item, Action track)
    {
        track();
        try
        {
            await context.SaveChangesAsync(SaveChangesOptions.None);
        }
        finally
        {
            // A failed save must not leave the item attached, or the next attempt could not attach
            // it again.
            context.Detach(item);
        }

        return item;
    }
}
