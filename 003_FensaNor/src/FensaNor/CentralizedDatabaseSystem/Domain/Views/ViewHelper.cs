using Brinotro.Core.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    /// <summary>
    /// The record types a view can show: the daily entities (IDaily) of the CentralizedDatabaseSystem
    /// OData service, by class name, with their assembly-qualified names.
    /// </summary>
    public static class ViewHelper
    {
        private static readonly Dictionary<string, string> typeMapping = Map(typeof(IDaily));

        private static readonly Dictionary<string, string> extraTypeMapping = Map(typeof(IExtras));

        public static IDictionary<string, string> GetTypeMapping() => typeMapping;

        /// <summary>
        /// The types whose records carry custom columns in their Extras.
        /// </summary>
        public static IDictionary<string, string> GetExtraTypeMapping() => extraTypeMapping;

        private static Dictionary<string, string> Map(Type contract) => DomainTypes.All
            .Where(type => type.IsClass && !type.IsAbstract && type.Namespace?.StartsWith("CentralizedDatabaseSystemODataService.") == true && contract.IsAssignableFrom(type))
            .OrderBy(type => type.Name)
            .DistinctBy(type => type.Name)
            .ToDictionary(type => type.Name, type => type.AssemblyQualifiedName);
    }
}
