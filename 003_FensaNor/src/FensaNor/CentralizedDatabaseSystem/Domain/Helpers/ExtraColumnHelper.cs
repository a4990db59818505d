/*
 * Turns a JSON object string into a string-keyed dictionary; null or empty input gives a new empty
 * dictionary.
 */
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Helpers
{
    public static class ExtraColumnHelper
    {
        public static IDictionary<string, object> ToExtrasObject(this string extras)
        {
            if (!string.IsNullOrEmpty(extras))
            {
                // Values come back as JsonElement, and malformed JSON throws JsonException.
                var keyValuePair = JsonSerializer.Deserialize<IDictionary<string, object>>(extras);
                return keyValuePair;
            }

            return new Dictionary<string, object>();
        }
    }
}
