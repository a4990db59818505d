using System.Globalization;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices
{
    /// <summary>
    /// Partial updates on the CentralizedDatabaseSystem OData service, sent through its named
    /// HttpClient ("centralizeddatabasesystem").
    /// </summary>
    public class CentralizedDatabaseSystemODataClient : ICentralizedDatabaseSystemODataClient
    {
        private const string Service = "centralizeddatabasesystem";

        /// <summary>
        /// Enums go as their names, dates as OData dates and date-times with offset; properties the
        /// OData client ignores ([IgnoreClientProperty]) are not sent inside nested values.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new()
        {
            Converters = { new JsonStringEnumConverter(), new DateConverter(), new DateTimeConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    typeInfo =>
                    {
                        foreach (var property in typeInfo.Properties.Where(p => p.AttributeProvider?.IsDefined(typeof(IgnoreClientPropertyAttribute), true) == true).ToList())
                        {
                            typeInfo.Properties.Remove(property);
                        }
                    },
                },
            },
        };

        private readonly IHttpClientFactory httpClientFactory;

        public CentralizedDatabaseSystemODataClient(IHttpClientFactory httpClientFactory)
        {
            this.httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// PATCH {entity set}({id}) with a body of just the deltas. The entity set is the last part
        /// of typeName (the class name). False when the service refuses the change.
        /// </summary>
        public async Task<bool> PatchAsync(object id, string typeName, IDictionary<string, object> deltas)
        {
            var entitySetName = typeName[(typeName.LastIndexOf('.') + 1)..];
            var key = id switch
            {
                string text => $"'{Uri.EscapeDataString(text.Replace("'", "''"))}'",
                IFormattable number => number.ToString(null, CultureInfo.InvariantCulture),
                _ => id.ToString(),
            };
            using var request = new HttpRequestMessage(HttpMethod.Patch, $"http://localhost/{ODataModel.RoutePrefix(Service)}/{entitySetName}({key})")
            {
                Content = JsonContent.Create(deltas, options: jsonOptions),
            };
            using var response = await httpClientFactory.CreateClient(Service).SendAsync(request);
            return response.IsSuccessStatusCode;
        }

        private sealed class DateConverter : JsonConverter<Microsoft.OData.Edm.Date>
        {
            public override Microsoft.OData.Edm.Date Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                => Microsoft.OData.Edm.Date.Parse(reader.GetString()!, CultureInfo.InvariantCulture);

            public override void Write(Utf8JsonWriter writer, Microsoft.OData.Edm.Date value, JsonSerializerOptions options)
                => writer.WriteStringValue(value.ToString());
        }

        private sealed class DateTimeConverter : JsonConverter<DateTime>
        {
            public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
                => reader.GetDateTime();

            public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
                => writer.WriteStringValue(new DateTimeOffset(value));
        }
    }
}
