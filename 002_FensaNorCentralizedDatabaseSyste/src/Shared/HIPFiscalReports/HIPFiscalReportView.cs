/*
 * Blazor component that shows one daily HIP fiscal metering report and lets the user approve it,
 * regenerate or download its PDF, and apply revert, transfer or zerorize actions to report
 * sections. On initialization it checks the user's permissions, loads the previous revision of the
 * report, the latest lab report for the same day and that lab report's previous revision, then
 * derives the editability flags from what was found. ReloadReportAsync repeats the same loading
 * sequence after any change, and the section actions, the condensate escape dialog and child
 * data-change callbacks all lead back to it. Each data fetch or update opens its own
 * dependency-injection scope and disposes it when the call ends. Panel state for the eleven
 * collapsible sections is kept in two fixed-size arrays that are indexed by panel number.
 */
using Append.Blazor.Notifications;
using Brinotro.Core.Domain.Enums;
using SortOrder = Brinotro.Core.Domain.Enums.SortOrder;
using Acknowledgement = CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements.AcknowledgementStatus;
using Radzen;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Common;
using FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Security.Claims;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.OData.Edm;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using Microsoft.OData.Client;
using Task = System.Threading.Tasks.Task;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using UserODataService.Brinotro.Service.User.Domain.Roles;

using AntDesign;
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using OneOf.Types;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;

public partial class HIPFiscalReportView : ComponentBase
{
    /// <summary>
    /// The report being displayed. ReloadReportAsync copies fresh values into this same instance,
    /// and ApproveAsync changes it before saving, so whoever passed it in sees those changes.
    /// </summary>
    [Parameter]
    public DailyHIPFiscalMeteringReport Data { get; set; } = new();

    [Inject]
    private DialogService DialogService { get; set; } = default!;

    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; } = default!;

    [Inject]
    private IServiceProvider ServiceProvider { get; set; } = default!;

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    [Inject]
    private NavigationManager NavManager { get; set; } = default!;

    [Inject]
    private IUserService UserService { get; set; } = default!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    [Inject]
    private IScopedMediator Mediator { get; set; } = default!;

    private CommonFilter CommonFilter { get; set; } = default!;

    private bool isBrinotroMember = false;

    /// <summary>
    /// Holds the xmin value of Data and is refreshed after every load, so it always matches the
    /// most recently fetched copy.
    /// </summary>
    private object? dataKey;

    private bool isLoading = false;

    private bool isDataEditable = false;

    private bool isLabReportDataEditable = false;

    private DailyHIPFiscalMeteringReport? PreviousRevisionData { get; set; }

    private HIPLabReport? HIPLabReport { get; set; }

    private HIPLabReport? HIPLabReportPreviousRevisionData { get; set; }

    private bool isUserHavePermission = false;

    /// <summary>
    /// The action names below are matched as switch labels in ShowDialogAsync and
    /// ProcessActionToDataAsync, so callers must pass exactly these strings; nameof(Approval) is
    /// simply "Approval".
    /// </summary>
    private const string Approval = nameof(Approval);

    private const string RevertToOriginal = "Revert To Original";

    private const string TransferToStation = "Transfer To Station";

    private const string Zerorize = nameof(Zerorize);

    private bool isApprovalActive = default;

    private bool isExpandAll = default;

    /// <summary>
    /// One slot per section panel. ExpandAllToggle walks every slot, so a panel index passed to
    /// OnActiveChange must stay within 0 to 10.
    /// </summary>
    private readonly bool[] isPanelActiveList = new bool[11];

    private readonly bool[] isPanelExpandedList = new bool[11];

    /// <summary>
    /// Filled from the approval dialog's returned tuple in ShowDialogAsync and copied into the
    /// approval record by ApproveAsync. It keeps its last value until another approval dialog
    /// returns a remark.
    /// </summary>
    private string ApprovalRemark = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        // Both read and write permission on HIPFiscalReport are required for this flag to be set.
        isUserHavePermission = await UserService.CheckHasPermissionAsync(
            null,
            new Permission
            {
                Name = "HIPFiscalReport",
                HasReadPermissoin = true,
                HasWritePermission = true,
            });

        isBrinotroMember = await UserService.CheckIsBrinotroMemberAsync(null);

        // The order below matters. Editability is computed from Data, the previous lab revision is
        // only looked up once a lab report exists, and lab editability depends on the lab report
        // just loaded.
        dataKey = Data.xmin;

        PreviousRevisionData = await GetPreviousRevisionDataAsync();

        isDataEditable = CheckIsDataEditable();

        HIPLabReport = await GetHIPLabReportAsync();

        // When no lab report exists for the day, HIPLabReportPreviousRevisionData is left at its
        // current value, which is null on first load.
        if (HIPLabReport is not null)
        {
            HIPLabReportPreviousRevisionData = await GetHIPLabReportPreviousRevisionAsync();
        }

        isLabReportDataEditable = CheckIsLabReportDataEditable();

        await base.OnInitializedAsync();

        isLoading = false;
    }

    public async Task ReloadReportAsync()
    {
        // StateHasChanged is called here so the loading state renders before the awaits below
        // begin.
        isLoading = true;

        StateHasChanged();

        var report = await ReloadDailyHIPFiscalMeteringReportAsync();

        // CopyFrom updates the existing Data object instead of replacing it, so the parameter
        // reference held elsewhere stays in sync.
        Data.CopyFrom(report);

        dataKey = Data.xmin;

        var previousRevisionData = await GetPreviousRevisionDataAsync();

        PreviousRevisionData = previousRevisionData;

        isLoading = false;

        // isLoading is already cleared at this point, while the lab report lookups below are still
        // running.
        isDataEditable = CheckIsDataEditable();

        HIPLabReport = await GetHIPLabReportAsync();

        if (HIPLabReport is not null)
        {
            HIPLabReportPreviousRevisionData = await GetHIPLabReportPreviousRevisionAsync();
        }

        isLabReportDataEditable = CheckIsLabReportDataEditable();
    }

    /// <summary>
    /// Finds the lab report for Data.Date that is flagged as latest. Only Id, Revision, IsLatest
    /// and MassFlow are projected, so every other property of the result stays at its default
    /// value.
    /// </summary>
    private async Task<HIPLabReport?> GetHIPLabReportAsync()
    {
        var serviceScope = ServiceProvider.CreateScope();

        try
        {
            var service = serviceScope.GetGenericService<HIPLabReport>();

            return await service.GetAsync(new TableRequest<HIPLabReport>
            {
                Selector = s => new HIPLabReport
                {
                    Id = s.Id,
                    Revision = s.Revision,
                    IsLatest = s.IsLatest,
                    MassFlow = s.MassFlow,
                },
                Filters =
                [
                    x => x.Date == Data.Date,
                    x => x.IsLatest == true,
                ]
            });
        }
        finally
        {
            // Disposing in finally releases the scope even when the query throws.
            serviceScope.Dispose();
        }
    }

    /// <summary>
    /// Finds the second-highest lab report revision for Data.Date by sorting revisions in
    /// descending order and skipping the first one. For example, with revisions 0, 1 and 2 it
    /// returns 1; with only revision 0 there is nothing left after the skip.
    /// </summary>
    private async Task<HIPLabReport?> GetHIPLabReportPreviousRevisionAsync()
    {
        var serviceScope = ServiceProvider.CreateScope();

        try
        {
            var service = serviceScope.GetGenericService<HIPLabReport>();

            return await service.GetAsync(new TableRequest<HIPLabReport>
            {
                Selector = s => new HIPLabReport
                {
                    Id = s.Id,
                    Revision = s.Revision,
                    IsLatest = s.IsLatest,
                    MassFlow = s.MassFlow,
                },
                Filters =
                [
                    x => x.Date == Data.Date,
                ],
                Ordering = new Dictionary<string, SortOrder> { [nameof(HIPLabReport.Revision)] = SortOrder.Desc },
                Skip = 1,
            });
        }
        finally
        {
            serviceScope.Dispose();
        }
    }

    /// <summary>
    /// Refetches the current report by Id. Unlike the previous-revision query, this projection
    /// includes Status, Approval and xmin, which the approval and download logic need.
    /// </summary>
    private async Task<DailyHIPFiscalMeteringReport> ReloadDailyHIPFiscalMeteringReportAsync()
    {
        var serviceScope = ServiceProvider.CreateScope();

        try
        {
            var annualHIPDailyMeteringReportService = serviceScope.GetGenericService<DailyHIPFiscalMeteringReport>();

            return await annualHIPDailyMeteringReportService.GetAsync(new TableRequest<DailyHIPFiscalMeteringReport>
            {
                Selector = s => new DailyHIPFiscalMeteringReport
                {
                    Id = s.Id,
                    Revision = s.Revision,
                    Date = s.Date,
                    FiscalNumber = s.FiscalNumber,
                    Status = s.Status,
                    Approval = s.Approval,
                    xmin = s.xmin,

                    //Params for GetDailyPressureStatisticsQuery
                    StationId = s.StationId,
                    Seq = s.Seq,

                    //For DailyHIPDataTable
                    DailyGasMetering = s.DailyGasMetering,
                    DailyOilMetering = s.DailyOilMetering,
                    DailyMassComponentData = s.DailyMassComponentData,
                    DailyGasChromatographyAnalysis = s.DailyGasChromatographyAnalysis,
                },
                Filters =
                [
                    x => x.Id == Data.Id,
                ],
            });
        }
        finally
        {
            serviceScope.Dispose();
        }
    }

    /// <summary>
    /// Same skip-one pattern as the lab report query: all report revisions for Data.Date are
    /// ordered by Revision descending and the top one is skipped, so the result is the
    /// second-highest revision, or nothing when only one exists.
    /// </summary>
    private async Task<DailyHIPFiscalMeteringReport?> GetPreviousRevisionDataAsync()
    {
        var serviceScope = ServiceProvider.CreateScope();

        try
        {
            var annualHIPDailyMeteringReportService = serviceScope.GetGenericService<DailyHIPFiscalMeteringReport>();

            return await annualHIPDailyMeteringReportService.GetAsync(new TableRequest<DailyHIPFiscalMeteringReport>
            {
                Selector = s => new DailyHIPFiscalMeteringReport
                {
                    Id = s.Id,
                    Revision = s.Revision,
                    Date = s.Date,
                    FiscalNumber = s.FiscalNumber,
                    //Params for GetDailyPressureStatisticsQuery
                    StationId = s.StationId,
                    Seq = s.Seq,

                    //For DailyHIPDataTable
                    DailyGasMetering = s.DailyGasMetering,
                    DailyOilMetering = s.DailyOilMetering,
                    DailyMassComponentData = s.DailyMassComponentData,
                    DailyGasChromatographyAnalysis = s.DailyGasChromatographyAnalysis,
                },
                Filters =
                [
                    x => x.Date == Data.Date,
                ],
                Ordering = new Dictionary<string, SortOrder> { [nameof(DailyHIPFiscalMeteringReport.Revision)] = SortOrder.Desc },
                Skip = 1,
            });
        }
        finally
        {
            serviceScope.Dispose();
        }
    }

    /// <summary>
    /// Flips the global expand state, mirrors it onto the approval panel and applies it to every
    /// section panel. Collapsing does not clear isPanelExpandedList, because OnActiveChange always
    /// sets that flag to true.
    /// </summary>
    private void ExpandAllToggle()
    {
        isLoading = true;
        isExpandAll = !isExpandAll;
        isApprovalActive = isExpandAll;

        for (var i = 0; i < isPanelActiveList.Length; i++)
        {
            OnActiveChange(i, isExpandAll);
        }

        isLoading = false;
    }

    private bool CheckIsDataEditable()
    {
        // Any missing daily section makes the whole report read-only.
        var isDataEditable = Data.DailyGasMetering is not null &&
            Data.DailyOilMetering is not null &&
            Data.DailyMassComponentData is not null &&
            Data.DailyGasChromatographyAnalysis is not null;
        return isDataEditable;
    }

    private bool CheckIsLabReportDataEditable()
    {
        // A null lab report gives false. A lab report loaded by GetHIPLabReportAsync is already
        // filtered on IsLatest, so it gives true.
        var isDataEditable = HIPLabReport?.IsLatest ?? false;
        return isDataEditable;
    }

    /// <summary>
    /// Resolves the unit-of-work-bound service straight from the scope's provider.
    /// UpdateHIPFiscalMeteringReportAsync uses it to save the report.
    /// </summary>
    private IGenericService<DailyHIPFiscalMeteringReport> GetGenericService(IServiceScope serviceScope)
    {
        var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();

        return service;
    }

    /// <summary>
    /// Used by the queryable lab report lookups near the end of the class.
    /// </summary>
    private IGenericService<HIPLabReport> GetHIPLabReportGenericService(IServiceScope serviceScope)
    {
        var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<HIPLabReport, ICentralizedDatabaseSystemUnitOfWork>>();

        return service;
    }

    /// <summary>
    /// Returns true only when the user confirms. Approval uses a dialog that can also return a
    /// remark. Every other action uses the generic confirmation dialog, and an action without a
    /// case here, such as "Regenerate Report", keeps the default text.
    /// </summary>
    private async Task<bool> ShowDialogAsync(string action)
    {
        dynamic? result;

        var confirmationText = "Are you sure to proceed?";

        switch (action)
        {
            case Approval:
                confirmationText = "Are you sure to approve this report?";

                result = await DialogService.OpenAsync<GenericApprovalConfirmationDialog>(action,
                    new() { [nameof(GenericApprovalConfirmationDialog.ConfirmationText)] = confirmationText },
                    new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                // The approval dialog returns a (bool, string) tuple when it is confirmed or
                // declined. The flag replaces result and the remark is stored for ApproveAsync;
                // any other return value leaves ApprovalRemark unchanged.
                if (result is ValueTuple<bool, string>)
                {
                    (result, ApprovalRemark) = ((bool, string))result;
                }

                return result == true;

            case RevertToOriginal:
                confirmationText = "Are you sure to revert value of this section back to original for this report?";
                break;

            case TransferToStation:
                confirmationText = "Are you sure to transfer the calculated value of this section for this report?";
                break;

            case Zerorize:
                confirmationText = "Are you sure to zerorize the value of this section for this report?";
                break;
        }

        result = await DialogService.OpenAsync<GenericConfirmationDialog>(action,
            new() { [nameof(GenericConfirmationDialog.ConfirmationText)] = confirmationText },
            new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

        return result == true;
    }

    private async Task ShowCondensateEscapeDialogAsync()
    {
        // The grid gets the report day at midnight. The report is reloaded after the dialog
        // closes, whatever happened in it, because condensate edits can affect the report.
        await DialogService.OpenAsync<CondensateMeteringEventDataGrid>("Condensate Escape",
            new()
            {
                [nameof(CondensateMeteringEventDataGrid.DateTime)] = new DateTime(Data.Date.Year, Data.Date.Month, Data.Date.Day)
            },
            new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = false, Draggable = false });

        await ReloadReportAsync();
    }

    /// <summary>
    /// Checks run in this order: already approved, incomplete sections or no lab report, unreviewed
    /// condensate events, and then user confirmation. Each failed check only notifies and returns.
    /// Any exception is shown as a notification instead of escaping.
    /// </summary>
    private async Task ApproveAsync()
    {
        try
        {
            if (Data.Status == DailyHIPFiscalMeteringReportStatus.Approved)
            {
                BrinotroNotificationService.NotifyInfo("The report has already been approved.");
                return;
            }

            if (Data.DailyGasMetering is null ||
                Data.DailyOilMetering is null ||
                Data.DailyMassComponentData is null ||
                Data.DailyGasChromatographyAnalysis is null ||
                HIPLabReport is null)
            {
                BrinotroNotificationService.NotifyWarning("Not allow to approve report with incomplete data.");
                return;
            }

            // For example, three unapproved condensate records for this station and day block
            // approval with a warning that names the count of 3.
            var pendingCondendateRecordsCount = await GetPendingCondensateEventRecordCountAsync(Data.Date);

            if (pendingCondendateRecordsCount > 0)
            {
                BrinotroNotificationService.NotifyWarning($"There are {pendingCondendateRecordsCount} pending condendate event records of the day to be reviewed.");
                return;
            }

            var isConfirmed = await ShowDialogAsync(nameof(Approval));

            if (isConfirmed)
            {
                Data.Status = DailyHIPFiscalMeteringReportStatus.Approved;

                // Revision 0 gives no suffix and revision 2 gives " Rev 2". The date in the file
                // name is formatted as ddMMyy, so it is always six digits.
                var revisionNumberSuffix = Data.Revision == 0 ? string.Empty : $" Rev {Data.Revision}";

                // The approval time is recorded in UTC. The approver's name and position come from
                // the currently signed-in user held in the global data source.
                Data.Approval = new HIPMeteringReportApproval
                {
                    ApprovedDateTime = DateTime.UtcNow,
                    Revision = Data.Revision,
                    ApprovedBy = GlobalDataSource.User.Name,
                    ApproverPosition = GlobalDataSource.User.Position,
                    Remark = ApprovalRemark,
                    FileName = $"HIP FISCAL METERING REPORT {Data.Date:ddMMyy}{revisionNumberSuffix}.pdf",
                };

                // Records which lab report was in force at approval time.
                // GetAcknowledgedHIPLabReport prefers this id over a date-based search.
                Data.ApprovedHIPLabReportId = HIPLabReport.Id;

                // Data is changed before saving, so if the update throws, the local copy still
                // shows Approved and the new approval record while the error is reported.
                await UpdateHIPFiscalMeteringReportAsync(Data);

                BrinotroNotificationService.NotifySuccess("Report approved.");

                // Closes the currently open dialog after a successful approval.
                DialogService.Close();
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    private async Task RegenerateReportAsync()
    {
        try
        {
            // Regeneration is only allowed for reports that are already approved.
            if (Data.Status != DailyHIPFiscalMeteringReportStatus.Approved)
            {
                BrinotroNotificationService.NotifyInfo("The report has not been approved.");
                return;
            }

            var result = await ShowDialogAsync(action: "Regenerate Report");

            if (result)
            {
                using var serviceScope = ServiceProvider.CreateScope();

                var reportService = serviceScope.ServiceProvider.GetRequiredService<IReportService>();

                // The report service generates the PDF from the report Id alone and returns a
                // reference id, which is shown to the user.
                var reportId = await reportService.GenerateHIPFiscalMeteringReportAsync(
                    new DailyHIPFiscalMeteringReportQuery
                    {
                        Id = Data.Id,
                    },
                    default);

                BrinotroNotificationService.NotifySuccess($"Action completed. Report reference id = {reportId}");

                DialogService.Close();
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    private async Task UpdateHIPFiscalMeteringReportAsync(DailyHIPFiscalMeteringReport data)
    {
        //Always get new service scope to ensure no issue with unknown unit of work exception
        var scope = ServiceProvider.CreateScope();

        try
        {
            // The report's Id is passed as the key, so the record being updated is the one whose
            // Id matches Data.
            var service = GetGenericService(scope);

            await service.UpdateAsync(data, data.Id);
        }
        finally
        {
            scope?.Dispose();
        }
    }

    /// <summary>
    /// Sets a panel's active state and marks it as expanded once. Nothing in this class sets the
    /// expanded flag back to false.
    /// </summary>
    private void OnActiveChange(int i, bool active)
    {
        this.isPanelActiveList[i] = active;
        this.isPanelExpandedList[i] = true;
    }

    private async Task DownloadAsync()
    {
        isLoading = true;

        try
        {
            // The exception thrown here is caught below and shown as a notification, so a report
            // that was never approved simply produces an error message.
            if (Data.Approval is null)
                throw new InvalidOperationException("Report never approved before.");

            using var serviceScope = ServiceProvider.CreateScope();

            var reportService = serviceScope.ServiceProvider.GetRequiredService<IReportService>();

            // Always requests version 1 of the stored report. A null stream ends the method
            // without any message.
            var reportStream = await reportService.DownloadReportAsync(Data.Approval.ReportReferenceId,
                version: 1, default);

            if (reportStream is not null)
            {
                // The stream is wrapped for JS interop and handed to the page-level
                // downloadFileFromStream function under the file name stored at approval.
                using var streamRef = new DotNetStreamReference(reportStream);

                await JSRuntime.InvokeVoidAsync("downloadFileFromStream", Data.Approval.FileName, streamRef);
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        // This runs after the catch, so the loading state is cleared on both success and failure.
        isLoading = false;
    }

    /// <summary>
    /// Asks for confirmation, then asks the database service to revert, transfer or zerorize one
    /// section for the report day. The report is reloaded in finally whether the call succeeds or
    /// fails.
    /// </summary>
    private async Task ProcessActionToDataAsync(string action,
        DailyHIPFiscalMeteringReportSection section)
    {
        try
        {
            var result = await ShowDialogAsync(action);

            if (result)
            {
                using var serviceScope = ServiceProvider.CreateScope();

                var centralizedDatabaseSystemService = serviceScope.ServiceProvider.GetRequiredService<ICentralizedDatabaseSystemService>();

                try
                {
                    switch (action)
                    {
                        case RevertToOriginal:
                            await centralizedDatabaseSystemService.RevertDataToOriginalValueAsync(
                                reportDate: new DateTimeOffset(Data.Date.Year, Data.Date.Month, Data.Date.Day, 0, 0, 0, offset: default),
                                section: section);
                            break;

                        case TransferToStation:
                            await centralizedDatabaseSystemService.TransferCalculatedStationDataToStationAsync(
                                reportDate: new DateTimeOffset(Data.Date.Year, Data.Date.Month, Data.Date.Day, 0, 0, 0, offset: default),
                                section: section);
                            break;

                        case Zerorize:
                            await centralizedDatabaseSystemService.ZerorizeValueAsync(
                                reportDate: new DateTimeOffset(Data.Date.Year, Data.Date.Month, Data.Date.Day, 0, 0, 0, offset: default),
                                section: section);
                            break;

                        default:
                            // An unknown action returns without the success message, but the
                            // finally block below still reloads the report.
                            return;
                    }
                }
                catch (ApiException ex)
                {
                    // A status code of 200 may still be thrown as an exception by the API client

                    if (ex.StatusCode != 200)
                        throw;
                }
                finally
                {
                    await ReloadReportAsync();
                }

                BrinotroNotificationService.NotifySuccess("Report updated.");
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Both overloads ignore their argument and reload the whole report, so any child component's
    /// change refreshes every section.
    /// </summary>
    private Task OnDataChangedAsync(DailyHIPFiscalMeteringReport report)
    {
        return ReloadReportAsync();
    }

    private Task OnDataChangedAsync(HIPLabReport hipLabReport)
    {
        return ReloadReportAsync();
    }

    /// <summary>
    /// Counts condensate event records for the report's station whose start date equals the report
    /// date and that have no approval time. ApproveAsync refuses to approve while this count is
    /// above zero.
    /// </summary>
    private async Task<int> GetPendingCondensateEventRecordCountAsync(Microsoft.OData.Edm.Date reportDate)
    {
        var serviceScope = ServiceProvider.CreateScope();

        try
        {
            var service = serviceScope.GetGenericService<CondensateMeteringEventRecordDataProvider>();

            return await service.GetCountAsync(new TableRequest<CondensateMeteringEventRecordDataProvider>
            {
                Filters =
                [
                     x => x.StationId == Data.StationId,
                     x => x.StartDateTime.Value.Date == reportDate.ToDateTimeOffset(),
                     x => x.ApprovedDateTime == null,
                ]
            });
        }
        finally
        {
            serviceScope.Dispose();
        }
    }


    /// <summary>
    /// Scalar types with their nullable forms; string is listed once because it is a reference
    /// type.
    /// </summary>
    private static readonly HashSet<Type> RequiredTypes =
    [
        typeof(string), typeof(DateTimeOffset), typeof(DateTimeOffset?),
        typeof(decimal), typeof(decimal?), typeof(int), typeof(int?),
        typeof(long), typeof(long?)
    ];
    private static readonly HashSet<string> NotRequiredPropertyNames = [];

    /// <summary>
    /// Counts condensate events on the given date through the mediator, leaving out events whose
    /// acknowledgement is Hidden or Deleted, and returns the Data value of the result.
    /// </summary>
    private async Task<int> GetAcknowledgedEventCount(Date reportDate)
    {
        var query = new CondensateMeteringEventCountQuery(x => x.Date == reportDate && x.Acknowledgement != Acknowledgement.Hidden && x.Acknowledgement != Acknowledgement.Deleted);
        var totalCount = await Mediator.SendAsync(query);
        return totalCount.Data;
    }

    /// <summary>
    /// Without a stored approved lab report id, this picks the most recent latest-flagged lab
    /// report dated on or before the report date; with one, it fetches that exact record. Errors
    /// are shown as a notification and produce null.
    /// </summary>
    private async Task<HIPLabReport?> GetAcknowledgedHIPLabReport()
    {
        try
        {
            using var scope = ServiceProvider.CreateScope();

            var service = GetHIPLabReportGenericService(scope);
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

    /// <summary>
    /// Looks up the lab report one revision below the loaded HIPLabReport on the date held by that
    /// object. For example, a loaded revision 3 fetches revision 2. Errors are shown as a
    /// notification and produce null.
    /// </summary>
    private async Task<HIPLabReport?> GetHIPLabReport()
    {
        try
        {
            using var scope = ServiceProvider.CreateScope();

            var service = GetHIPLabReportGenericService(scope);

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
