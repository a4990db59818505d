using System.Globalization;
using System.Text.Json;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Domain.TemplateManagements
{
    /// <summary>
    /// The custom columns of a table (View OData service) and their values, which a record keeps in
    /// its Extras under each column's PropertyName. A column's Type is one of "string", "bool",
    /// "integer", "decimal", "date" and "datetime".
    /// </summary>
    public class ExtraColumnService : IExtraColumnService
    {
        private readonly IUnitGenericService<CustomColumn, IViewUnitOfWork> customColumnService;

        public ExtraColumnService(IUnitGenericService<CustomColumn, IViewUnitOfWork> customColumnService)
            => this.customColumnService = customColumnService;

        public Type GetType(string type) => type switch
        {
            "bool" => typeof(bool?),
            "integer" => typeof(long?),
            "decimal" => typeof(decimal?),
            "date" or "datetime" => typeof(DateTime?),
            _ => typeof(string),
        };

        public string GetStringValue(CustomColumn customColumn, IDictionary<string, object> extraObject)
            => GetExtraObject([customColumn], extraObject)[customColumn.PropertyName] switch
            {
                null => string.Empty,
                DateTime date => date.ToString(customColumn.Type == "date" ? "d" : "g", CultureInfo.CurrentCulture),
                var value => System.Convert.ToString(value, CultureInfo.CurrentCulture),
            };

        public IQueryable<CustomColumn> GetCustomColumns(string tableName)
            => customColumnService.Get().Where(customColumn => customColumn.Table == tableName);

        /// <summary>
        /// One value per column, read from the stored values (JSON elements or values of the
        /// column's type) and converted to the column's type; null where there is none.
        /// </summary>
        public IDictionary<string, object> GetExtraObject(IEnumerable<CustomColumn> customColumns, IDictionary<string, object> extraObject)
            => (customColumns ?? []).ToDictionary(customColumn => customColumn.PropertyName, customColumn =>
                extraObject != null && extraObject.TryGetValue(customColumn.PropertyName, out var value) ? Convert(value, GetType(customColumn.Type)) : null);

        private static object Convert(object value, Type type)
        {
            if (value is JsonElement element)
            {
                return element.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined ? null : element.Deserialize(type);
            }

            return value is null || type.IsInstanceOfType(value)
                ? value
                : System.Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
