/*
 * Extension methods turn a query over PEReport entities into a PEReportSingle that addresses one
 * entity by its key and shares the query's context. Both overloads build the key path the same
 * way, but the long overload first wraps the id in a one-entry dictionary.
 */
namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// There are no comments for PEReports in the schema.
        /// </summary>
        public static global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReportSingle ByKey(this Microsoft.OData.Client.DataServiceQuery<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport> _source, System.Collections.Generic.IDictionary<string, object> keys) {
            // The key dictionary is serialized against the context into a key string, which
            // GetKeyPath appends to the query's path.
            return new global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReportSingle(_source.Context, _source.GetKeyPath(Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }

        /// <summary>
        /// There are no comments for PEReports in the schema.
        /// </summary>
        public static global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReportSingle ByKey(this Microsoft.OData.Client.DataServiceQuery<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport> _source, long id) {
            // The entry name must match the entity's key property, Id; for id 42 the dictionary
            // holds one entry, Id mapped to 42.
            System.Collections.Generic.IDictionary<string, object> keys = new System.Collections.Generic.Dictionary<string, object>
            {
                { "Id", id}
            };
            return new global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReportSingle(_source.Context, _source.GetKeyPath(Microsoft.OData.Client.Serializer.GetKeyString(_source.Context, keys)));
        }
    }
}
