/*
 * Unit of work that exposes a generic repository for report receipts.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using ReportODataService.Brinotro.Service.Report.Domain.Reports;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Reports
{
    public interface IReportUnitOfWork : IUnitOfWork
    {
        IGenericRepository<ReportReceipt> ReportReceiptRepository { get; }
    }
}
