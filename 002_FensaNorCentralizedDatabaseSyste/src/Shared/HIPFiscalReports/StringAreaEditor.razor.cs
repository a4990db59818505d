/*
 * Blazor code-behind for an inline string editor bound to a report item, which it also saves and
 * on which it records the edit. StartEdit enters edit mode only after a permission check and, for
 * an approved daily report, a confirmation dialog. StopEdit pushes the value to the parent and
 * stamps the edited section's modification time. It then appends a reviewer remark and saves the
 * report and the item through services resolved from one shared DI scope. GetStyle and GetColor
 * supply inline CSS for the non-editable state and for values that differ from the previous
 * revision.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;
public partial class StringAreaEditor<TItem> where TItem : class
{
    [Parameter]
    public string Value { get; set; }

    [Parameter]
    public string DefaultValue { get; set; }

    [Parameter]
    public TItem Item { get; set; }
    [Parameter]
    public long ItemId { get; set; }

    [Parameter]
    public bool IsRequired { get; set; }
    [Parameter]
    public HIPFiscalMeteringReportSection Section { get; set; }
    [Parameter]
    public bool IsEditable { get; set; } = true;
    [Parameter]
    public string PreviousRevisionValue { get; set; }

    [Parameter]
    public string FieldName { get; set; }

    [Parameter]
    public DailyHIPFiscalMeteringReport HIPFiscalMeteringReport { get; set; }
    [Inject]
    private IServiceProvider ServiceProvider { get; set; }
    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject]
    private IUserService UserService { get; set; }
    [Inject]
    private DialogService DialogService { get; set; }
    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; }

    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public EventCallback<string> OnDataUpdate { get; set; }

    [Parameter]
    public EventCallback<TItem> ItemChanged { get; set; }




    /// <summary>
    /// Both this and the report service below are resolved from the scope created in StopEdit, so
    /// they share that scope's lifetime.
    /// </summary>
    private IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
    }
    private IGenericService<DailyHIPFiscalMeteringReport> GetHIPFiscalMeteringReportGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();
    }


    /// <summary>
    /// Set true only when StartEdit passes both checks; cleared by MouseLeave and by a StopEdit
    /// that completes without throwing.
    /// </summary>
    bool isEditing;
    private async Task StartEdit()
    {
        if(IsEditable)
        {
            // Requires both read and write on this permission; when the check fails the method
            // returns silently and edit mode stays off.
            bool isAuthorized = await UserService.CheckHasPermissionAsync(permission: new Permission() { Name = "AvailabilityAndReliability", HasReadPermissoin = true, HasWritePermission = true });

            if (isAuthorized)
            {
                // For items other than approved daily reports this always yields true, so no
                // dialog appears.
                isEditing = await ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync();
                StateHasChanged();
            }
        }

    }


    private void MouseLeave()
    {
        // Leaves edit mode without going through StopEdit, so nothing is saved and no notification
        // is raised.
        isEditing = false;
        StateHasChanged();
    }
    private async Task StopEdit()
    {
        try
        {
            // Raised first so the parent has the new value before the remark and save steps below
            // run.
            await ValueChanged.InvokeAsync(Value);

            // Changes Item or HIPFiscalMeteringReport in memory, so the timestamp and remark are
            // included in the updates that follow.
            HandleHIPFiscalMetering();

            using IServiceScope scope = ServiceProvider.CreateScope();
            var service = GetGenericService(scope);

            if (HIPFiscalMeteringReport != null)
            {
                // Saved whenever supplied; for a lab report item this is the object that received
                // the remark.
                await GetHIPFiscalMeteringReportGenericService(scope).UpdateAsync(HIPFiscalMeteringReport, HIPFiscalMeteringReport.Id);
            }

            // A positive ItemId means an existing row, and Item is replaced by what UpdateAsync
            // returns; zero or negative inserts, and Item keeps the instance passed in.
            if (ItemId > 0)
            {
                Item = await service.UpdateAsync(Item, ItemId);
                BrinotroNotificationService.NotifyItemUpdated();
            }
            else
            {
                await service.InsertAsync(Item);
                BrinotroNotificationService.NotifyItemCreated();
            }

            isEditing = false;
            await ItemChanged.InvokeAsync(Item);
            StateHasChanged();
        }
        catch (Exception ex)
        {
            // On failure isEditing stays true and ItemChanged is not raised, so the field remains
            // in edit mode.
            BrinotroNotificationService.NotifyException(ex);
        }
    }


    private string GetStyle()
    {
        // With pointer-events:none the element does not receive mouse interaction at all.
        if (!IsEditable) return $"pointer-events:none;";
        return $"cursor:pointer;";
    }

    private string GetColor()
    {
        // Highlights only when a previous revision value exists and differs; for example, previous
        // "5" and current "6" give the green background, while a null previous value gives no
        // style.
        if (PreviousRevisionValue is not null && Value != PreviousRevisionValue)
        {
            return $"background-color: {"#43d658"};";
        }

        return null;
    }

    private void HandleHIPFiscalMetering()
    {
        if (Item is DailyHIPFiscalMeteringReport report)
        {
            // Only the section matching Section gets a local-time stamp; any other Section value
            // stamps nothing but still gets a remark.
            switch (Section)
            {
                case HIPFiscalMeteringReportSection.DailyGasMetering:
                    report.DailyGasMetering.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyMassComponentData:
                    report.DailyMassComponentData.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyOilMetering:
                    report.DailyOilMetering.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyGasChromatographyAnalysis:
                    report.DailyGasChromatographyAnalysis.LastModifiedDateUI = DateTime.Now;
                    break;
            }

            AppendReviewedRemark(report);
        }
        else if (Item is HIPLabReport)
        {
            // For lab reports the remark goes on the separately passed daily report, not on the
            // item itself; any other item type gets no remark.
            AppendReviewedRemark(HIPFiscalMeteringReport);
        }
    }
    private async Task<bool> ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync()
    {
        // Only approved daily reports prompt; for any other status or type, editing proceeds
        // without asking.
        if (Item is DailyHIPFiscalMeteringReport report && report.Status == DailyHIPFiscalMeteringReportStatus.Approved)
        {
            string confirmationText = "This report is already approved, edit data will generate a new revision. Are you sure to proceed?";
            var result = await DialogService.OpenAsync<GenericConfirmationDialog>("Edit Approved Report",
                                         new Dictionary<string, object>() { { "ConfirmationText", confirmationText } },
                                         new DialogOptions()
                                         {
                                             Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                                             Resizable = true,
                                             Draggable = true
                                         });

            // Comparing with true makes a dialog closed without an answer count as a refusal.
            return result == true;
        }

        return true;
    }

    private void AppendReviewedRemark(DailyHIPFiscalMeteringReport hipReport)
    {
        // Pipe-separated entry, e.g. "user|DailyOilMetering|Density|812.3".
        string remark = $"{GlobalDataSource.User.Name}|{Section}|{FieldName}|{Value}";

        // Creates the evaluation and remark collection when missing so the lookup and Add below
        // have a target.
        hipReport.Evaluation = hipReport.Evaluation ?? new Evaluation() { Remark = new System.Collections.ObjectModel.Collection<RevisionRemark>() };

        // A rejected report keeps its current revision number, while any other status files the
        // remark under the next one. For example, Revision 2 and Approved gives 3, but Revision 2
        // and Rejected gives 2.
        int revision = hipReport.Status == DailyHIPFiscalMeteringReportStatus.Rejected ? hipReport.Revision : hipReport.Revision + 1;

        hipReport.Evaluation.Remark = hipReport.Evaluation.Remark ?? new System.Collections.ObjectModel.Collection<RevisionRemark>();
        // Because this method adds an entry only when none exists for the revision, it never
        // creates a second entry for the same number.
        var revisionRemark = hipReport.Evaluation.Remark.Where(x => x.Revision == revision).SingleOrDefault();
        if (revisionRemark is not null)
        {
            revisionRemark.Remarks.Add(remark);
        }
        else
        {
            hipReport.Evaluation.Remark.Add(new RevisionRemark() { Revision = revision, Remarks = new System.Collections.ObjectModel.Collection<string>() { remark } });
        }

        // Stored in UTC, whereas the section stamps above use local time.
        hipReport.Evaluation.LastEvaluateDateTime = DateTime.UtcNow;

        // Adds each reviewer name only once, however many fields they edit.
        if (!hipReport.Evaluation.ReviewedBy.Contains(GlobalDataSource.User.Name))
        {
            hipReport.Evaluation.ReviewedBy.Add(GlobalDataSource.User.Name);
        }
    }
}
