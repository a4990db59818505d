namespace Brinotro.Core.Domain.UnitOfWorks;

/// <summary>
/// The entity set of T. Get returns a query that is sent only when it is run; each write is saved
/// at once.
/// </summary>
public interface IGenericRepository<T> where T : class
{
    IQueryable<T> Get();

    /// <summary>
    /// Returns the item, filled with what the service stored (e.g. a generated key).
    /// </summary>
    Task<T> InsertAsync(T item);

    /// <summary>
    /// Sends every property of the item to the entity with key id and returns the item, filled
    /// with what the service stored.
    /// </summary>
    Task<T> UpdateAsync(T item, object id);

    Task DeleteAsync(T item);
}
