/*
 * A column component that holds a date filter type and an Id, and exposes the type as a string.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Filters
{
    public class DateFilter : ColumnComponent
    {
        public DateFilterType DateFilterType
        {
            get;
            set;
        }

        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Skipped by the OData client and by System.Text.Json. The setter uses case-sensitive
        /// Enum.Parse, so a name that differs in case, or is unknown, throws.
        /// </summary>
        [IgnoreClientProperty]
        [JsonIgnore]
        public string DateFilterTypeString
        {
            get => DateFilterType.ToString();
            set => DateFilterType = (DateFilterType)Enum.Parse(typeof(DateFilterType), value);
        }
    }
}
