using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    /// <summary>
    /// Reads the stored views and the records their components show.
    /// </summary>
    public interface IViewService
    {
        /// <summary>
        /// The views of a page (all views when page is null) by Sequence, each with its rows by
        /// Sequence and each row with its columns by Sequence.
        /// </summary>
        Task<ICollection<View>> GetViewsAsync(string page);

        /// <summary>
        /// The columns of the view, each with its Row.
        /// </summary>
        Task<IEnumerable<Column>> GetColumnsAsync(View view);

        /// <summary>
        /// The records of the type with the given assembly-qualified name, read as IDaily.
        /// </summary>
        IGenericService<IDaily> GetGenericService(IServiceScope serviceScope, string type);

        /// <summary>
        /// The value of a property path such as "Name" or "WellProductionZones.ZoneB"; null when a
        /// step is missing or null.
        /// </summary>
        object GetPropValue(object item, string property);

        IDictionary<string, string> GetTypeMapping();

        IDictionary<string, string> GetExtraTypeMapping();
    }
}
