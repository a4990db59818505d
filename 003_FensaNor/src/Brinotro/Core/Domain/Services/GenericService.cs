/*
 * Implements IGenericService over one repository. Get passes the repository's query through. Each
 * read composes Where, OrderBy, Skip and Select onto that query and runs it with the
 * QueryableExtensions helpers, so the narrowing is sent in the OData request. Writes go straight
 * to the repository.
 */
using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Predicates;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.UnitOfWorks;

namespace Brinotro.Core.Domain.Services;

/// <summary>
/// Builds the reads on the repository's query; writes go to the repository as they are.
/// </summary>
public class GenericService<T> : IGenericService<T> where T : class
{
    private readonly IGenericRepository<T> repository;

    public GenericService(IGenericRepository<T> repository) => this.repository = repository;

    public IQueryable<T> Get() => repository.Get();

    public Task<T?> GetByIdAsync(object id)
    {
        var item = Expression.Parameter(typeof(T));
        // T needs a property named Id. The id argument is converted to that property's type, so a
        // string key for a Guid Id is parsed to a Guid.
        var key = Expression.Property(item, "Id");
        var equal = Expression.Equal(key, Expression.Constant(FilterPredicates.ConvertValue(id, key.Type), key.Type));
        return Get().FirstOrDefaultAsync(Expression.Lambda<Func<T, bool>>(equal, item));
    }

    /// <summary>
    /// Filters, then ordering, then Skip, then the Selector.
    /// </summary>
    public Task<T?> GetAsync(TableRequest<T> request)
    {
        var query = Filter(request);
        var thenBy = false;
        // The first ordering uses OrderBy and later ones ThenBy, in the order the dictionary
        // enumerates them.
        foreach (var (property, order) in request.Ordering ?? new())
        {
            query = query.OrderByProperty(property, order == Enums.SortOrder.Desc, thenBy);
            thenBy = true;
        }

        if (request.Skip is int skip)
        {
            query = query.Skip(skip);
        }

        if (request.Selector is not null)
        {
            query = query.Select(request.Selector);
        }

        return query.FirstOrDefaultAsync();
    }

    public async Task<int> GetCountAsync(TableRequest<T> request)
    {
        // Take(0) asks for no rows, but with the count included TotalCount still holds the number
        // of filtered rows. The cast holds because ToCollectionAsync returns a CountedCollection.
        var collection = (CountedCollection<T>)await Filter(request).Take(0).ToCollectionAsync(true);
        return (int)collection.TotalCount.GetValueOrDefault();
    }

    public Task<T> InsertAsync(T item) => repository.InsertAsync(item);

    public Task<T> UpdateAsync(T item, object id) => repository.UpdateAsync(item, id);

    public Task DeleteAsync(T item) => repository.DeleteAsync(item);

    private IQueryable<T> Filter(TableRequest<T> request)
    {
        var query = Get();
        foreach (var filter in request.Filters ?? [])
        {
            query = query.Where(filter);
        }

        return query;
    }
}
