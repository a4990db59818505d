using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace FensaNor.CentralizedDatabaseSystem.Extensions;

public static class NavigationManagerExtensions
{
    /// <summary>
    /// Get query string param from the Navigation Manager
    /// Supported Data type for T:
    /// int, string, decimal, DateTime?
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="navManager"></param>
    /// <param name="key"></param>
    /// <returns>object value from the query string</returns>
    public static T GetQueryString<T>(this NavigationManager navManager, string key)
    {
        // Returns default when the key is missing or parsing fails. That is 0 for int and decimal
        // and null for string and DateTime?. Any other type, including non-nullable DateTime,
        // always gets default. Repeated keys are joined with commas, so Status=a&Status=b gives
        // "a,b".
        var query = navManager.ToAbsoluteUri(navManager.Uri).Query;

        if (QueryHelpers.ParseQuery(query).TryGetValue(key, out var data))
        {
            if (typeof(T) == typeof(int) && int.TryParse(data, out var intValue))
                return (T)(object)intValue;

            if (typeof(T) == typeof(string))
                return (T)(object)data.ToString();

            if (typeof(T) == typeof(decimal) && decimal.TryParse(data, out var decimalValue))
                return (T)(object)decimalValue;

            // Parsing uses the current culture.
            if (typeof(T) == typeof(DateTime?) && DateTime.TryParse(data, out var dateTimeValue))
                return (T)(object)dateTimeValue;
        }

        return default;
    }
}
