/*
 * Exposes the views, rows and columns of the View OData service as repositories. Each one comes
 * from the base unit of work, which is set up with the client factory and the name "View".
 */
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Extensions.Client;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    /// <summary>
    /// The View OData service.
    /// </summary>
    public class ViewUnitOfWork : ODataUnitOfWork, IViewUnitOfWork
    {
        public ViewUnitOfWork(IODataClientFactory clientFactory)
            : base(clientFactory, "View")
        {
        }

        public IGenericRepository<View> ViewRepository => Repository<View>();

        public IGenericRepository<Row> RowRepository => Repository<Row>();

        public IGenericRepository<Column> ColumnRepository => Repository<Column>();
    }
}
