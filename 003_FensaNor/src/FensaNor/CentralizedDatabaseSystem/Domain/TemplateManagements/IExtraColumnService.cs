/*
 * Contract that looks up a table's custom columns, builds an extra-value dictionary from chosen
 * columns, renders one column's value as text, and maps a type name to a Type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Domain.TemplateManagements
{
    public interface IExtraColumnService
    {
        Type GetType(string type);
        string GetStringValue(CustomColumn customColumn, IDictionary<string, object> extraObject);
        IQueryable<CustomColumn> GetCustomColumns(string tableName);
        IDictionary<string, object> GetExtraObject(IEnumerable<CustomColumn> customColumns, IDictionary<string, object> extraObject);
    }
}
