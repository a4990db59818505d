using System.Linq.Expressions;
using Brinotro.Core.Domain.Predicates;
using Brinotro.Core.Domain.Results;
using Microsoft.OData.Client;
using Radzen;

namespace Brinotro.Core.Domain.Extensions;

/// <summary>
/// Runs the queries of the generic services (OData DataServiceQuery) and adds a data grid's
/// filtering, sorting and paging to them.
/// </summary>
public static class QueryableExtensions
{
    /// <summary>
    /// Adds a RadzenDataGrid's LoadDataArgs.Filter and OrderBy, which are OData text ($filter and
    /// $orderby syntax), and Skip and Top. The grid's filter is joined with "and" to the filter of
    /// the query; a grid ordering replaces the query's ordering. Nothing may be chained after this
    /// but running the query.
    /// </summary>
    public static IQueryable<T> AppendQuery<T>(this IQueryable<T> query, string filter, int? skip, int? top, string orderBy)
    {
        var dataServiceQuery = query is DataServiceQuery<T> odataQuery
            ? ForOData(odataQuery)
            : throw new NotSupportedException("An OData filter text can only be added to an OData query.");
        var options = new List<KeyValuePair<string, string>>();
        foreach (var option in dataServiceQuery.RequestUri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = option.Split('=', 2);
            options.Add(new(Uri.UnescapeDataString(parts[0]), Uri.UnescapeDataString(parts.ElementAtOrDefault(1) ?? string.Empty)));
        }

        void Set(string name, string? value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                options.RemoveAll(option => option.Key == name);
                options.Add(new(name, value));
            }
        }

        var queryFilter = options.FirstOrDefault(option => option.Key == "$filter").Value;
        Set("$filter", string.IsNullOrEmpty(queryFilter) || string.IsNullOrEmpty(filter) ? filter : $"({queryFilter}) and ({filter})");
        Set("$orderby", orderBy);
        Set("$skip", skip?.ToString());
        Set("$top", top?.ToString());

        var path = dataServiceQuery.Context.BaseUri.MakeRelativeUri(new Uri(dataServiceQuery.RequestUri.GetLeftPart(UriPartial.Path))).OriginalString;
        var result = dataServiceQuery.Context.CreateQuery<T>(Uri.UnescapeDataString(path));
        foreach (var option in options)
        {
            result = result.AddQueryOption(option.Key, option.Value);
        }

        return result;
    }

    /// <summary>
    /// Adds a grid's filter and sort descriptors (LoadDataArgs.Filters and Sorts), then Skip and
    /// Top. All filters must hold; the first sort replaces the query's ordering.
    /// </summary>
    public static IQueryable<T> AppendQuery<T>(this IQueryable<T> query, IEnumerable<FilterDescriptor> filterDescriptors, int? skip, int? top, IEnumerable<SortDescriptor> sortDescriptors)
    {
        foreach (var descriptor in filterDescriptors ?? [])
        {
            if (FilterPredicates.ToPredicate<T>(descriptor) is { } predicate)
            {
                query = query.Where(predicate);
            }
        }

        var thenBy = false;
        foreach (var descriptor in (sortDescriptors ?? []).Where(descriptor => !string.IsNullOrEmpty(descriptor.Property)))
        {
            query = query.OrderByProperty(descriptor.Property, descriptor.SortOrder == Radzen.SortOrder.Descending, thenBy);
            thenBy = true;
        }

        if (skip is int count)
        {
            query = query.Skip(count);
        }

        return top is int take ? query.Take(take) : query;
    }

    /// <summary>
    /// Sends the query. The collection is a CountedCollection; with includeCount its TotalCount is
    /// the number of matching rows without Skip and Top. Further pages that the service announces
    /// are read too.
    /// </summary>
    public static async Task<ICollection<T>> ToCollectionAsync<T>(this IQueryable<T> query, bool includeCount = false, CancellationToken cancellationToken = default)
    {
        if (query is not DataServiceQuery<T> dataServiceQuery)
        {
            var items = query.ToList();
            return new CountedCollection<T>(items, includeCount ? items.Count : null);
        }

        dataServiceQuery = ForOData(dataServiceQuery);
        if (includeCount)
        {
            dataServiceQuery = dataServiceQuery.IncludeCount();
        }

        var response = (QueryOperationResponse<T>)await dataServiceQuery.ExecuteAsync(cancellationToken);
        var rows = response.ToList();
        var totalCount = includeCount ? response.Count : (long?)null;
        for (var next = response.GetContinuation(); next is not null; next = response.GetContinuation())
        {
            response = (QueryOperationResponse<T>)await dataServiceQuery.Context.ExecuteAsync(next, cancellationToken);
            rows.AddRange(response);
        }

        return new CountedCollection<T>(rows, totalCount);
    }

    /// <summary>
    /// Reads the navigation property with the entity ($expand).
    /// </summary>
    public static IQueryable<T> Include<T, TProperty>(this IQueryable<T> query, Expression<Func<T, TProperty>> navigationProperty)
        => query is DataServiceQuery<T> dataServiceQuery ? dataServiceQuery.Expand(navigationProperty) : query;

    /// <summary>
    /// The first row of the query, or null; only one row is asked for.
    /// </summary>
    public static async Task<T?> FirstOrDefaultAsync<T>(this IQueryable<T> query, CancellationToken cancellationToken = default)
        => (await query.Take(1).ToCollectionAsync(false, cancellationToken)).FirstOrDefault();

    public static Task<T?> FirstOrDefaultAsync<T>(this IQueryable<T> query, Expression<Func<T, bool>> predicate, CancellationToken cancellationToken = default)
        => query.Where(predicate).FirstOrDefaultAsync(cancellationToken);

    /// <summary>
    /// OrderBy (or ThenBy) the property with this name; a dotted name reaches a nested property.
    /// </summary>
    internal static IQueryable<T> OrderByProperty<T>(this IQueryable<T> query, string property, bool descending, bool thenBy)
    {
        var item = Expression.Parameter(typeof(T));
        var key = property.Split('.').Aggregate((Expression)item, Expression.Property);
        var method = (thenBy ? "ThenBy" : "OrderBy") + (descending ? "Descending" : string.Empty);
        var call = Expression.Call(typeof(Queryable), method, [typeof(T), key.Type], query.Expression, Expression.Quote(Expression.Lambda(key, item)));
        return query.Provider.CreateQuery<T>(call);
    }

    /// <summary>
    /// C# 14 binds array.Contains(x.Property) in a lambda to MemoryExtensions.Contains over a span,
    /// which the OData client cannot translate; it becomes Enumerable.Contains again ($filter "in").
    /// </summary>
    private static DataServiceQuery<T> ForOData<T>(DataServiceQuery<T> query)
    {
        var expression = new SpanContainsVisitor().Visit(query.Expression);
        return expression == query.Expression ? query : (DataServiceQuery<T>)query.Provider.CreateQuery<T>(expression);
    }

    private sealed class SpanContainsVisitor : ExpressionVisitor
    {
        /// <summary>
        /// The OData client's own nodes (the entity set at the root) are kept as they are.
        /// </summary>
        protected override Expression VisitExtension(Expression node) => node;

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.DeclaringType == typeof(MemoryExtensions) && node.Method.Name == nameof(MemoryExtensions.Contains)
                && node.Arguments is [MethodCallExpression { Method.Name: "op_Implicit", Arguments: [var source] }, var value])
            {
                return Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), [node.Method.GetGenericArguments()[0]], Visit(source), Visit(value));
            }

            return base.VisitMethodCall(node);
        }
    }
}
