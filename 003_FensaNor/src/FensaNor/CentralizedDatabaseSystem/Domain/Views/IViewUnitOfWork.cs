using Brinotro.Core.Domain.UnitOfWorks;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Views
{
    /// <summary>
    /// Unit of work that exposes generic repositories for views, their rows and their columns under
    /// one IUnitOfWork.
    /// </summary>
    public interface IViewUnitOfWork : IUnitOfWork
    {
        IGenericRepository<View> ViewRepository { get; }
        IGenericRepository<Row> RowRepository { get; }
        IGenericRepository<Column> ColumnRepository { get; }
    }
}
