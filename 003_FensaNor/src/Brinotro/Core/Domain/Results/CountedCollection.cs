namespace Brinotro.Core.Domain.Results;

/// <summary>
/// The rows of one query. TotalCount is the number of rows that the query matches without its
/// Skip and Top; it is set only when the count was asked for.
/// </summary>
public class CountedCollection<T> : List<T>
{
    public CountedCollection(IEnumerable<T> items, long? totalCount = null)
        : base(items) => TotalCount = totalCount;

    public long? TotalCount { get; }
}
