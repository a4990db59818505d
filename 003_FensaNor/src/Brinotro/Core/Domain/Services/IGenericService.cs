namespace Brinotro.Core.Domain.Services;

/// <summary>
/// Reads and writes the entity set of T in its OData service.
/// </summary>
public interface IGenericService<T> where T : class
{
    /// <summary>
    /// A query that callers narrow further (Where, OrderBy, AppendQuery ...) and run with
    /// ToCollectionAsync or FirstOrDefaultAsync.
    /// </summary>
    IQueryable<T> Get();

    /// <summary>
    /// Null when no entity has the key.
    /// </summary>
    Task<T?> GetByIdAsync(object id);

    /// <summary>
    /// The first entity that the request selects, or null.
    /// </summary>
    Task<T?> GetAsync(TableRequest<T> request);

    /// <summary>
    /// The number of entities that pass the request's filters.
    /// </summary>
    Task<int> GetCountAsync(TableRequest<T> request);

    Task<T> InsertAsync(T item);

    Task<T> UpdateAsync(T item, object id);

    Task DeleteAsync(T item);
}
