/*
 * Builds LINQ predicates from a Radzen FilterDescriptor for the OData client. ToPredicate resolves
 * the dotted property path, asks Condition for up to two conditions and joins them. Condition
 * first handles the null and empty operators, then the text-matching operators, the In and NotIn
 * lists and the comparisons. The lists and comparisons go through Compare, which converts the
 * filter value with ConvertValue so that the constant has the property's type.
 */
using System.Collections;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.OData.Edm;
using Radzen;

namespace Brinotro.Core.Domain.Predicates;

/// <summary>
/// Turns a grid's filter descriptor into a predicate that the OData client translates to $filter.
/// Text is matched ignoring case (tolower on both sides).
/// </summary>
public static class FilterPredicates
{
    /// <summary>
    /// The first condition and, when it has a value, the second, joined by the descriptor's logical
    /// operator. Null when the descriptor holds no condition.
    /// </summary>
    public static Expression<Func<T, bool>>? ToPredicate<T>(FilterDescriptor descriptor)
    {
        var item = Expression.Parameter(typeof(T));
        var path = descriptor.Property;
        // A dotted path walks nested properties, so "Customer.Name" gives item.Customer.Name. A
        // name that the type does not have throws from Expression.Property.
        var member = path.Split('.').Aggregate((Expression)item, Expression.Property);

        var first = Condition(member, descriptor.FilterOperator, descriptor.FilterValue);
        // The second condition counts only when its value is set, so a second IsNull or IsEmpty
        // operator without a value is ignored.
        var second = descriptor.SecondFilterValue is null ? null : Condition(member, descriptor.SecondFilterOperator, descriptor.SecondFilterValue);
        // Either condition may be null when it has no value or an unhandled operator; the other
        // then stands alone. Any logical operator other than Or joins the two with AndAlso.
        var body = first is null ? second
            : second is null ? first
            : descriptor.LogicalFilterOperator == LogicalFilterOperator.Or ? Expression.OrElse(first, second) : Expression.AndAlso(first, second);

        return body is null ? null : Expression.Lambda<Func<T, bool>>(body, item);
    }

    /// <summary>
    /// Converts a filter value or key to the type of the property it is compared with, e.g. an enum
    /// name to the enum or a DateTime to a DateTimeOffset or Date.
    /// </summary>
    public static object? ConvertValue(object? value, Type type)
    {
        // For a Nullable<T> property the value is converted to T, e.g. "5" for an int? property
        // becomes 5 through Convert.ChangeType.
        var target = Nullable.GetUnderlyingType(type) ?? type;
        // Values already of the target type pass through unchanged. Enum names are parsed ignoring
        // case. A DateTime or DateTimeOffset converted to Date drops its time of day.
        return value switch
        {
            null => null,
            _ when target.IsInstanceOfType(value) => value,
            string name when target.IsEnum => Enum.Parse(target, name, true),
            _ when target.IsEnum => Enum.ToObject(target, value),
            string text when target == typeof(Guid) => Guid.Parse(text),
            DateTime date when target == typeof(DateTimeOffset) => new DateTimeOffset(date),
            DateTime date when target == typeof(Date) => new Date(date.Year, date.Month, date.Day),
            DateTimeOffset date when target == typeof(Date) => new Date(date.Year, date.Month, date.Day),
            _ => Convert.ChangeType(value, target, CultureInfo.InvariantCulture),
        };
    }

    private static Expression? Condition(Expression member, FilterOperator filterOperator, object? value)
    {
        // Reference types and Nullable<T> can hold null. IsNull on a plain value type falls
        // through and, having no value, yields no condition.
        var nullable = !member.Type.IsValueType || Nullable.GetUnderlyingType(member.Type) is not null;
        switch (filterOperator)
        {
            // These four operators need no value, so they are handled before the null check below.
            case FilterOperator.IsNull when nullable:
                return Expression.Equal(member, Expression.Constant(null, member.Type));
            case FilterOperator.IsNotNull when nullable:
                return Expression.NotEqual(member, Expression.Constant(null, member.Type));
            case FilterOperator.IsEmpty when member.Type == typeof(string):
                return Expression.Equal(member, Expression.Constant(string.Empty));
            case FilterOperator.IsNotEmpty when member.Type == typeof(string):
                return Expression.NotEqual(member, Expression.Constant(string.Empty));
        }

        // Any other operator without a value gives no condition, and ToPredicate drops it.
        if (value is null)
        {
            return null;
        }

        switch (filterOperator)
        {
            case FilterOperator.Contains or FilterOperator.DoesNotContain or FilterOperator.StartsWith or FilterOperator.EndsWith:
                // Non-string properties are matched on their ToString text, so a number 1234
                // contains "23". Both sides are lowercased.
                var text = member.Type == typeof(string) ? member : Expression.Call(member, nameof(ToString), null);
                // The operator's enum name doubles as the string method name. DoesNotContain maps
                // to Contains and is negated below.
                var method = filterOperator == FilterOperator.DoesNotContain ? nameof(string.Contains) : filterOperator.ToString();
                var match = Expression.Call(Expression.Call(text, nameof(string.ToLower), null), method, null, Expression.Constant(value.ToString()!.ToLowerInvariant()));
                return filterOperator == FilterOperator.DoesNotContain ? Expression.Not(match) : match;
            // A string is itself an IEnumerable of chars, so it is excluded here. In or NotIn with
            // a string value matches no case and reaches default, giving null.
            case FilterOperator.In or FilterOperator.NotIn when value is IEnumerable values and not string:
                // Each element becomes an equality, and these are joined with OrElse, so [1, 2]
                // gives x == 1 || x == 2. An empty list gives the constant false, so In matches
                // nothing and NotIn matches everything.
                var any = values.Cast<object>()
                    .Select(one => (Expression)Compare(ExpressionType.Equal, member, one))
                    .DefaultIfEmpty(Expression.Constant(false))
                    .Aggregate(Expression.OrElse);
                return filterOperator == FilterOperator.NotIn ? Expression.Not(any) : any;
            case FilterOperator.Equals:
                return Compare(ExpressionType.Equal, member, value);
            case FilterOperator.NotEquals:
                return Compare(ExpressionType.NotEqual, member, value);
            case FilterOperator.LessThan:
                return Compare(ExpressionType.LessThan, member, value);
            case FilterOperator.LessThanOrEquals:
                return Compare(ExpressionType.LessThanOrEqual, member, value);
            case FilterOperator.GreaterThan:
                return Compare(ExpressionType.GreaterThan, member, value);
            case FilterOperator.GreaterThanOrEquals:
                return Compare(ExpressionType.GreaterThanOrEqual, member, value);
            default:
                return null;
        }
    }

    private static BinaryExpression Compare(ExpressionType comparison, Expression member, object value)
    {
        // Typing the constant as the member type lets MakeBinary accept nullable members, such as
        // an int? property compared with 5.
        var constant = Expression.Constant(ConvertValue(value, member.Type), member.Type);
        // Strings have no order operators; string.Compare(a, b) > 0 translates to a gt b.
        return member.Type == typeof(string) && comparison is not (ExpressionType.Equal or ExpressionType.NotEqual)
            ? Expression.MakeBinary(comparison, Expression.Call(typeof(string), nameof(string.Compare), null, member, constant), Expression.Constant(0))
            : Expression.MakeBinary(comparison, member, constant);
    }
}
