/*
 * Reads view layouts from the View OData service and reaches record types through reflection.
 * GetViewsAsync and GetColumnsAsync download views, rows and columns and join them in memory by
 * view name and row id, then link each column back to its row and view. GetGenericService resolves
 * the registered generic service for a type name and borrows the DataServiceContext behind its
 * query. It wraps that context in a read-only repository typed as IDaily.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using Brinotro.Core.Domain.UnitOfWorks;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Client;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    public class ViewService : IViewService
    {
        private readonly IUnitGenericService<View, IViewUnitOfWork> views;
        private readonly IUnitGenericService<Row, IViewUnitOfWork> rows;
        private readonly IUnitGenericService<Column, IViewUnitOfWork> columns;

        public ViewService(IUnitGenericService<View, IViewUnitOfWork> views, IUnitGenericService<Row, IViewUnitOfWork> rows, IUnitGenericService<Column, IViewUnitOfWork> columns)
        {
            this.views = views;
            this.rows = rows;
            this.columns = columns;
        }

        public async Task<ICollection<View>> GetViewsAsync(string page)
        {
            var query = page == null ? views.Get() : views.Get().Where(x => x.Page == page);
            // Ordering by Sequence happens after the download, in memory.
            var result = (await query.ToCollectionAsync()).OrderBy(x => x.Sequence).ToList();
            // All rows and all columns of every view are read in two whole-set queries, not only
            // those of the selected views, so the grouping below is done locally.
            var allRows = await rows.Get().ToCollectionAsync();
            var allColumns = await columns.Get().ToCollectionAsync();
            foreach (var view in result)
            {
                view.Rows = allRows.Where(x => x.ViewName == view.Name).OrderBy(x => x.Sequence).ToList();
                foreach (var row in view.Rows)
                {
                    row.Columns = allColumns.Where(x => x.RowId == row.Id).OrderBy(x => x.Sequence).ToList();
                    foreach (var column in row.Columns)
                    {
                        // These back-references let a column reach its row and view without
                        // another query.
                        column.Row = row;
                        column.View = view;
                    }
                }
            }

            return result;
        }

        public async Task<IEnumerable<Column>> GetColumnsAsync(View view)
        {
            // Columns are matched to rows by RowId, so a column whose row is not among this view's
            // rows gets a null Row.
            var viewRows = await rows.Get().Where(x => x.ViewName == view.Name).ToCollectionAsync();
            var result = await columns.Get().Where(x => x.ViewName == view.Name).ToCollectionAsync();
            foreach (var column in result)
            {
                column.Row = viewRows.FirstOrDefault(x => x.Id == column.RowId);
                column.View = view;
            }

            return result;
        }

        public IGenericService<IDaily> GetGenericService(IServiceScope serviceScope, string type)
        {
            // Passing true makes an unknown type name throw instead of returning null.
            var actualType = Type.GetType(type, true);
            var service = serviceScope.ServiceProvider.GetRequiredService(typeof(IGenericService<>).MakeGenericType(actualType));
            // The closed generic type is known only at run time, so Get is found by name and
            // invoked. Context is then read from the returned query's own type.
            var query = (IQueryable)service.GetType().GetMethod(nameof(IGenericService<object>.Get)).Invoke(service, null);
            var context = (DataServiceContext)query.GetType().GetProperty(nameof(DataServiceQuery<object>.Context)).GetValue(query);
            // The new repository queries the same context under the entity set name of the real
            // type, with its rows typed as IDaily.
            return new GenericService<IDaily>(new DailyRepository(context, ODataModel.EntitySetName(actualType)));
        }

        public object GetPropValue(object item, string property)
        {
            // For "WellProductionZones.ZoneB", the loop reads WellProductionZones from item and
            // then ZoneB from that value. A null path leaves item unchanged.
            foreach (var name in property?.Split('.') ?? [])
            {
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            }

            return item;
        }

        public IDictionary<string, string> GetTypeMapping() => ViewHelper.GetTypeMapping();

        public IDictionary<string, string> GetExtraTypeMapping() => ViewHelper.GetExtraTypeMapping();

        /// <summary>
        /// Reads an entity set as IDaily; views only read.
        /// </summary>
        private sealed class DailyRepository(DataServiceContext context, string entitySetName) : IGenericRepository<IDaily>
        {
            public IQueryable<IDaily> Get() => context.CreateQuery<IDaily>(entitySetName);

            public Task<IDaily> InsertAsync(IDaily item) => throw new NotSupportedException();

            public Task<IDaily> UpdateAsync(IDaily item, object id) => throw new NotSupportedException();

            public Task DeleteAsync(IDaily item) => throw new NotSupportedException();
        }
    }
}
