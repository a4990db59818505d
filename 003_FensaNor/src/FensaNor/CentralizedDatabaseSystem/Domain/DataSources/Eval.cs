/*
 * Carries one settable expression string; the class has no behavior.
 */
using System.Linq.Dynamic.Core;
using System.Linq.Dynamic.Core.CustomTypeProviders;

namespace FensaNor.CentralizedDatabaseSystem.Domain.DataSources
{
    public class Eval
    {
        public string Expression { get; set; }
    }
}
