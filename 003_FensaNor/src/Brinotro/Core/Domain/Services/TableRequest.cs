using System.Linq.Expressions;
using Brinotro.Core.Domain.Enums;

namespace Brinotro.Core.Domain.Services;

/// <summary>
/// What IGenericService.GetAsync and GetCountAsync read: every filter must hold; the ordering is by
/// property name, in the order given.
/// </summary>
public class TableRequest<T> where T : class
{
    public List<Expression<Func<T, bool>>> Filters { get; set; } = [];

    public Dictionary<string, SortOrder>? Ordering { get; set; }

    public int? Skip { get; set; }

    /// <summary>
    /// The properties to read, e.g. s => new T { Id = s.Id, Name = s.Name }; null reads all.
    /// </summary>
    public Expression<Func<T, T>>? Selector { get; set; }
}
