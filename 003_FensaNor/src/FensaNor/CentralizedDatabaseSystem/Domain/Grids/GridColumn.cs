/*
 * Describes one grid column: its bound property, title, format string, type name, width, and flags
 * for filtering, freezing and editing. Sorting is on by default, and editing can carry a
 * permission string. It also holds conditional stylings and a per-column map of editing flags.
 * ActualType resolves the type name through ViewHelper's mapping.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.OData.Client;
using System.Text.Json.Serialization;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Grids
{
    public class GridColumn
    {
        public string Property
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public string FormatString
        {
            get;
            set;
        }

        public string Type
        {
            get;
            set;
        }

        public bool Filterable
        {
            get;
            set;
        }

        public bool Sortable
        {
            get;
            set;
        } = true;

        public bool Frozen
        {
            get;
            set;
        }

        public bool Editable
        {
            get;
            set;
        }

        public string EditablePermission
        {
            get;
            set;
        }

        public string Width
        {
            get;
            set;
        }

        /// <summary>
        /// The getter returns null for a null or empty Type; otherwise it looks Type up in the
        /// mapping and hands the result to Type.GetType. Type.GetType gives null if no type loads.
        /// The setter keeps only the short Name, so reading it back works only while the mapping
        /// has that name as a key.
        /// </summary>
        [IgnoreClientProperty]
        [JsonIgnore]
        public Type ActualType
        {
            get => (!string.IsNullOrEmpty(Type)) ? System.Type.GetType(ViewHelper.GetTypeMapping()[Type]) : null;
            set => Type = value.Name;
        }

        public ICollection<ConditionalStyling> ConditionalStylings
        {
            get;
            set;
        }

        /// <summary>
        /// Starts empty for each column and is never serialized; its keys are longs.
        /// </summary>
        [IgnoreClientProperty]
        [JsonIgnore]
        public IDictionary<long, bool> Editings { get; set; } = new Dictionary<long, bool>();
    }
}
