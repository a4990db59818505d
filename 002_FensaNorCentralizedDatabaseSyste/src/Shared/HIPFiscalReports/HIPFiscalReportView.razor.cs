/*
 * Loads two versions of the daily HIP fiscal metering report for Data's date: the revision just
 * before Data's, and the one flagged as latest. Each method opens its own service scope and
 * queries through it, and on any exception it notifies the user and returns null.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Predicates;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports
{
    public partial class HIPFiscalReportView
    {
        private async Task<DailyHIPFiscalMeteringReport> GetData()
        {
            try
            {
                // Revision 0 has no predecessor, so no query is run; Revision 3, for example,
                // fetches revision 2.
                if (Data.Revision == 0)
                {
                    return null;
                }

                // The scope is disposed only after the awaited query has finished.
                using var scope = ServiceProvider.CreateScope();

                return await GetGenericService(scope)
                    .Get()
                    .Where(x => x.Date == Data.Date)
                    .Where(x => x.Revision == (Data.Revision - 1))
                    .FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            return null;
        }
        private async Task<DailyHIPFiscalMeteringReport> GetLatestRevisionData()
        {
            try
            {
                using var scope = ServiceProvider.CreateScope();

                // If more than one row for the date is flagged latest, only the first is returned.
                return await GetGenericService(scope)
                    .Get()
                    .Where(x => x.IsLatest)
                    .Where(x => x.Date == Data.Date)
                    .FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            return null;
        }
    }
}
