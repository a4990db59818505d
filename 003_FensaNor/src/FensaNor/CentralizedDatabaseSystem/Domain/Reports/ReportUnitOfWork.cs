/*
 * Gives the report receipts of the OData client set up under "Report" as a generic repository,
 * taken from the base unit of work's Repository method.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Extensions.Client;
using ReportODataService.Brinotro.Service.Report.Domain.Reports;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Reports
{
    /// <summary>
    /// The Report OData service.
    /// </summary>
    public class ReportUnitOfWork : ODataUnitOfWork, IReportUnitOfWork
    {
        public ReportUnitOfWork(IODataClientFactory clientFactory)
            : base(clientFactory, "Report")
        {
        }

        /// <summary>
        /// Each read calls Repository&lt;ReportReceipt&gt;() again; whether that is cached is up to
        /// the base class.
        /// </summary>
        public IGenericRepository<ReportReceipt> ReportReceiptRepository => Repository<ReportReceipt>();
    }
}
