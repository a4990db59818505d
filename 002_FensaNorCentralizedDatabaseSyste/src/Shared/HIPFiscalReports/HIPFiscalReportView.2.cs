using AntDesign;
using AntDesign.TimelineNS;
using Brinotro.Core.Domain.Extensions;
using Append.Blazor.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.ViewModels;
using FensaNor.CentralizedDatabaseSystem.Shared.Announcements;
using FensaNor.CentralizedDatabaseSystem.Shared.Approvals;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;
using OneOf.Types;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Publics;
using FensaNor.CentralizedDatabaseSystem.Domain.HIPLabReports.Queries;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Lookups.Types;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;

public partial class HIPFiscalReportView : ComponentBase
{
    private bool isLoading = true;
    private bool isDataEditable = true;
    private bool isLabReportDataEditable = true;
    private bool isUserHavePermission = true;
    private bool isApprovalActive = true;
    private bool isExpandAll = true;
    private readonly bool[] isPanelActiveList =
        [true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true];
    private readonly bool[] isPanelExpandedList =
        [true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true];
    private string ApprovalRemark = string.Empty;

    /// <summary>
    /// Property types treated as required; names listed in NotRequiredPropertyNames are exempt, and
    /// that set starts empty.
    /// </summary>
    private static readonly HashSet<Type> RequiredTypes =
    [
        typeof(string), typeof(DateTimeOffset), typeof(DateTimeOffset?),
        typeof(decimal), typeof(decimal?), typeof(int), typeof(int?),
        typeof(long), typeof(long?)
    ];
    private static readonly HashSet<string> NotRequiredPropertyNames = [];

    private async Task<int> GetAcknowledgedEventCount(Date reportDate)
    {
        // Counts the day's events that are neither Hidden nor Deleted, so every other
        // acknowledgement state is included.
        var query = new CondensateMeteringEventCountQuery(x => x.Date == reportDate && x.Acknowledgement != Acknowledgement.Hidden && x.Acknowledgement != Acknowledgement.Deleted);
        var totalCount = await Mediator.SendAsync(query);
        return totalCount.Data;
    }

    /// <summary>
    /// Returns null when nothing matches or when the query throws; the exception is reported to the
    /// user rather than rethrown, so callers must handle null.
    /// </summary>
    private async Task<HIPLabReport?> GetAcknowledgedHIPLabReport()
    {
        try
        {
            // Each lookup gets its own DI scope so the scoped service is disposed when the method
            // returns.
            using var scope = ServiceProvider.CreateScope();

            var service = GetHIPLabReportGenericService(scope);
            // With no approved lab report recorded, falls back to the latest-revision report dated
            // on or before the report day, newest first; once an approval id exists, only that
            // exact report is used, even if newer revisions follow.
            if (Data.ApprovedHIPLabReportId is null)
            {
                return await service
                    .Get()
                    .Where(x => x.IsLatest)
                    .Where(x => Data.Date >= x.Date)
                    .OrderByDescending(x => x.Date)
                    .FirstOrDefaultAsync();
            }

            return await service
                .Get()
                .Where(x => x.Id == Data.ApprovedHIPLabReportId)
                .FirstOrDefaultAsync();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return null;
    }

    private async Task<HIPLabReport?> GetHIPLabReport()
    {
        try
        {
            using var scope = ServiceProvider.CreateScope();

            var service = GetHIPLabReportGenericService(scope);

            // Matches the previous revision of the loaded lab report on the same calendar day; the
            // date is rebuilt from year, month and day so any time part is dropped. Revision 0
            // looks for revision -1, which yields null.
            return await service.Get()
                .Where(x => x.Date == new Date(HIPLabReport.Date.Year, HIPLabReport.Date.Month, HIPLabReport.Date.Day))
                .Where(x => x.Revision == HIPLabReport.Revision - 1)
                .FirstOrDefaultAsync();

        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return null;
    }
}
