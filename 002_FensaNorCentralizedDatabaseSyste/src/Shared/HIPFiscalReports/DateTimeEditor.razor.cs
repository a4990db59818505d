/*
 * Shows a date field of an item and lets it be edited in place. Editing starts only when the field
 * is editable and the user passes a permission check. For an approved daily fiscal metering
 * report, the user must also confirm in a dialog. StopEdit pushes the value out through
 * ValueChanged and stamps the edited report section. It then appends a review remark, saves the
 * parent report if one is given, and updates or inserts the item in a single DI scope before
 * raising DataChanged. Remarks are grouped by revision number inside the report's Evaluation,
 * which is created when first needed. MouseLeave leaves editing mode without saving.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Dynamic.Core;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using System.Collections.ObjectModel;
using Radzen;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports
{
    public partial class DateTimeEditor<TItem> where TItem : class
    {

        /// <summary>
        /// Set only after the permission check and any confirmation pass. It is cleared by
        /// MouseLeave or by a successful StopEdit.
        /// </summary>
        bool isEditing;

        [Parameter] public DateTime? Value { get; set; }

        [Parameter] public TItem Item { get; set; }
        [Parameter] public long ItemId { get; set; }

        [Parameter] public bool IsEditable { get; set; } = true;
        [Parameter] public bool IsRequired { get; set; } = false;

        [Parameter] public HIPFiscalMeteringReportSection Section { get; set; }

        /// <summary>
        /// Compared with Value by GetColor to highlight fields changed since the previous revision.
        /// </summary>
        [Parameter] public DateTime? PreviousRevisionValue { get; set; }

        [Parameter] public string FieldName { get; set; }

        [Parameter] public DailyHIPFiscalMeteringReport HIPFiscalMeteringReport { get; set; }

        [Inject] private IServiceProvider ServiceProvider { get; set; }
        [Inject] private global::FensaNor.CentralizedDatabaseSystem.Notifications.BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject] private IUserService UserService { get; set; }
        [Inject] private DialogService DialogService { get; set; }

        [Inject] private IGlobalDataSource GlobalDataSource { get; set; }
        [Parameter] public EventCallback<DateTime?> ValueChanged { get; set; }
        [Parameter] public EventCallback<string> OnDataUpdate { get; set; }
        [Parameter] public EventCallback<TItem> DataChanged { get; set; }
        [Parameter] public string Format { get; set; } = "";

        /// <summary>
        /// Resolves the service from the caller's scope, so its lifetime ends when the scope in
        /// StopEdit is disposed.
        /// </summary>
        IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        IGenericService<DailyHIPFiscalMeteringReport> GetHIPFiscalMeteringReportGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        /// <summary>
        /// Returns without any state change when the field is not editable or the user lacks both
        /// read and write on the named permission.
        /// </summary>
        async Task StartEdit()
        {
            //User Authorization
            if (!IsEditable || !await UserService.CheckHasPermissionAsync(null, new Permission() { Name = "AvailabilityAndReliability", HasReadPermissoin = true, HasWritePermission = true }))
                return;

            // Becomes false when the user declines the approved-report dialog, so editing stays
            // off.
            isEditing = await ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync();
            StateHasChanged();
        }

        void MouseLeave()
        {
            isEditing = false;
            StateHasChanged();
        }

        async Task StopEdit()
        {
            try
            {
                //set value to data source
                await ValueChanged.InvokeAsync(Value);

                // Runs before the saves so the section timestamp and review remark are persisted
                // by the updates below.
                HandleHIPFiscalMetering();

                using (var scope = ServiceProvider.CreateScope())
                {
                    var service = GetGenericService(scope);

                    if (HIPFiscalMeteringReport != null)
                        await GetHIPFiscalMeteringReportGenericService(scope).UpdateAsync(HIPFiscalMeteringReport, HIPFiscalMeteringReport.Id);

                    // A non-positive ItemId is treated as a new record; the inserted result is not
                    // assigned back to Item.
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
                }

                isEditing = false;

                await DataChanged.InvokeAsync(Item);
                StateHasChanged();
            }
            catch (Exception ex)
            {
                // The exception is reported, and isEditing is left unchanged, so the editor stays
                // open.
                BrinotroNotificationService.NotifyException(ex);
            }

        }

        string GetStyle()
        {

            if (!IsEditable)
                return "pointer-events:none;";
            else
                return "cursor:pointer;";
        }

        string GetColor()
        {
            // A differing value is highlighted only when a previous value exists; a null Value
            // against a non-null previous value also counts as changed.
            if (PreviousRevisionValue is not null && Value != PreviousRevisionValue)
                return "background-color: #43d658;";

            return null;
        }

        void HandleHIPFiscalMetering()
        {
            // Sections not listed in the switch get no timestamp but still get a remark.
            if (Item is DailyHIPFiscalMeteringReport)
            {
                var hipReport = Item as DailyHIPFiscalMeteringReport;
                switch (Section)
                {
                    case HIPFiscalMeteringReportSection.DailyGasMetering:
                        hipReport.DailyGasMetering.LastModifiedDateUI = DateTime.Now;
                        break;
                    case HIPFiscalMeteringReportSection.DailyMassComponentData:
                        hipReport.DailyMassComponentData.LastModifiedDateUI = DateTime.Now;
                        break;
                    case HIPFiscalMeteringReportSection.DailyOilMetering:
                        hipReport.DailyOilMetering.LastModifiedDateUI = DateTime.Now;
                        break;
                    case HIPFiscalMeteringReportSection.DailyGasChromatographyAnalysis:
                        hipReport.DailyGasChromatographyAnalysis.LastModifiedDateUI = DateTime.Now;
                        break;
                }

                AppendReviewedRemark(hipReport);
            }
            else if (Item is HIPLabReport)
            {
                // For lab reports, the remark goes onto the parent report passed as a parameter
                // rather than onto the item.
                AppendReviewedRemark(HIPFiscalMeteringReport);
            }
        }

        async Task<bool> ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync()
        {
            // Only daily fiscal metering reports with Approved status need confirmation; every
            // other item proceeds directly.
            if (Item is DailyHIPFiscalMeteringReport hipReport)
            {
                if (hipReport.Status == DailyHIPFiscalMeteringReportStatus.Approved)
                {
                    var confirmationText = $"This report is already approved, edit data will generate a new revision. Are you sure to proceed?";

                    var result = await DialogService.OpenAsync<GenericConfirmationDialog>("Edit Approved Report", new Dictionary<string, object>
                    {
                        { nameof(GenericConfirmationDialog.ConfirmationText), confirmationText }
                    }, new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                    // The dialog result is an object, so only a boolean true confirms; closing the
                    // dialog gives null and cancels.
                    return result == true ? true : false;

                }
            }

            return true;
        }

        void AppendReviewedRemark(DailyHIPFiscalMeteringReport hipReport)
        {
            //Append Evaluation Remark
            var remark = $"{GlobalDataSource.User.Name}|{Section.ToString()}|{FieldName}|{Value:d}";

            hipReport.Evaluation = hipReport.Evaluation ?? new Evaluation
            {
                Remark = new Collection<RevisionRemark>()
            };


            // Edits on a work-in-progress report belong to its current revision; otherwise they
            // belong to the next one, e.g. revision 3 approved gives remarks under revision 4.
            int revision = hipReport.Status == DailyHIPFiscalMeteringReportStatus.WorkInProgress ? hipReport.Revision : hipReport.Revision + 1;

            hipReport.Evaluation.Remark = hipReport.Evaluation.Remark ?? new Collection<RevisionRemark>();


            // SingleOrDefault throws if two entries share a revision, so this method only adds an
            // entry when none exists for that revision.
            var pastReviewRevision = hipReport.Evaluation.Remark.Where(x => x.Revision == revision).SingleOrDefault();

            if (pastReviewRevision is not null)
                pastReviewRevision.Remarks.Add(remark);
            else
            {

                hipReport.Evaluation.Remark
                    .Add(new RevisionRemark
                    {
                        Revision = revision,
                        Remarks = new Collection<string> { remark }
                    });
            }

            hipReport.Evaluation.LastEvaluateDateTime = DateTime.UtcNow;

            // Each user name appears at most once in ReviewedBy, however many fields that user
            // edits.
            if (!hipReport.Evaluation.ReviewedBy.Contains(GlobalDataSource.User.Name))
                hipReport.Evaluation.ReviewedBy.Add(GlobalDataSource.User.Name);
        }
    }
}
