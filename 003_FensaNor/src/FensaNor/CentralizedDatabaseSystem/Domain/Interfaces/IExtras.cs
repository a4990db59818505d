/*
 * Keeps extra fields as a JSON string and exposes them as a dictionary that is re-parsed on every
 * read.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Helpers;
using Microsoft.OData.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Interfaces
{
    public interface IExtras
    {
        string Extras
        {
            get;
            set;
        }

        [IgnoreClientProperty]
        IDictionary<string, object> ExtraDictionary => Extras.ToExtrasObject();
    }
}
