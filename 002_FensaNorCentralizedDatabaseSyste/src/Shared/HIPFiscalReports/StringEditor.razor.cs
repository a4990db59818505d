/*
 * A Blazor component that shows a string as a clickable div and, after a permission check and an
 * optional confirmation, swaps it for a Radzen text area. Committing the text area runs StopEdit.
 * StopEdit passes the value to the parent, stamps the edited section and adds a review remark to
 * the HIP fiscal metering report, then saves the report and the item through services resolved
 * from a fresh scope. The private isEditing flag is the only state linking the render branches to
 * the handlers.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using Permission = UserODataService.Brinotro.Service.User.Domain.Roles.Permission;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;

/// <summary>
/// TItem is the entity saved by StopEdit. An IUnitGenericService for that TItem must be registered,
/// or GetRequiredService throws.
/// </summary>
public class StringEditor<TItem> : ComponentBase where TItem : class
{
    /// <summary>
    /// Used to create a new scope for each save, so the resolved services last only for that save.
    /// </summary>
    [Inject] private IServiceProvider ServiceProvider { get; set; }

    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
    
    [Inject] private IUserService UserService { get; set; }
    
    [Inject] private DialogService DialogService { get; set; }
    
    [Inject] private IGlobalDataSource GlobalDataSource { get; set; }

    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    
    [Parameter] public EventCallback<string> OnDataUpdate { get; set; }

    [Parameter] public string Value { get; set; }
    
    [Parameter] public TItem Item { get; set; }
    
    [Parameter] public EventCallback<TItem> DataChanged { get; set; }

    /// <summary>
    /// A value above zero makes StopEdit update the existing entity; zero or negative makes it
    /// insert a new one.
    /// </summary>
    [Parameter] public long ItemId { get; set; }
    
    [Parameter] public bool IsRequired { get; set; }
    
    [Parameter] public HIPFiscalMeteringReportSection Section { get; set; }

    /// <summary>
    /// When null, GetColor never highlights the value.
    /// </summary>
    [Parameter] public string PreviousRevisionValue { get; set; }
    
    [Parameter] public string FieldName { get; set; }
    
    /// <summary>
    /// When false, StartEdit exits at once, the div gets pointer-events:none, and a null Value
    /// renders nothing instead of "N/A".
    /// </summary>
    [Parameter] public bool IsEditable { get; set; } = true;
    
    [Parameter] public DailyHIPFiscalMeteringReport HIPFiscalMeteringReport { get; set; }
    
    private IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
    }
    
    private IGenericService<DailyHIPFiscalMeteringReport> GetHIPFiscalMeteringReportGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();
    }

    /// <summary>
    /// Chooses which of the two render branches is built. StartEdit sets it to the dialog result,
    /// and it is cleared only after a successful save.
    /// </summary>
    private bool isEditing;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isEditing)
        {
            // The edit branch uses sequence numbers 0–4 and the display branch uses 5–9, so the
            // renderer treats them as separate trees. ValueChanged writes only to this component's
            // Value; the parent is told in StopEdit.
            builder.OpenComponent<RadzenTextArea>(0);
            builder.AddAttribute(1, "Change", EventCallback.Factory.Create<string>(this, StopEdit));
            builder.AddAttribute(2, "Value", Value);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Value = value));
            builder.AddAttribute(4, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Value));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", GetStyle() + " " + GetColor());
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartEdit));
        // A null Value shows "N/A" only when editable; a read-only null gives an empty div.
        if (Value != null)
        {
            builder.AddContent(8, Value);
        }
        else if (IsEditable)
        {
            builder.AddContent(9, "N/A");
        }
        builder.CloseElement();
    }

    private async Task StartEdit()
    {
        // Short-circuits, so no permission call is made when IsEditable is false. Both read and
        // write permission are requested for the AvailabilityAndReliability module.
        var hasPermission = IsEditable && await UserService.CheckHasPermissionAsync(null,
            new Permission() { Name = nameof(ModuleAccess.AvailabilityAndReliability), HasReadPermissoin = true, HasWritePermission = true });

        if (!hasPermission)
        {
            return;
        }

        // If the confirmation is cancelled this is false, so the display branch is kept.
        isEditing = await ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync();
        
        StateHasChanged();
    }
    
    private void MouseLeave()
    {
        // on mouse leave
        isEditing = false;
        StateHasChanged();
    }

    /// <summary>
    /// Order matters: the parent is notified, then the item is stamped and given a remark, then the
    /// report is saved before the item. On any exception the error is reported and isEditing stays
    /// true, so the text area remains.
    /// </summary>
    private async Task StopEdit()
    {
        try
        {
            // Runs before the save, so the parent holds the new text even if a later save fails.
            await ValueChanged.InvokeAsync(Value);

            HandleHIPFiscalMetering();

            using var scope = ServiceProvider.CreateScope();
            var service = GetGenericService(scope);
            
            // For a HIPLabReport item, this save is what persists the remark that
            // HandleHIPFiscalMetering added to this report.
            if (HIPFiscalMeteringReport != null)
            {
                var hipService = GetHIPFiscalMeteringReportGenericService(scope);
                await hipService.UpdateAsync(HIPFiscalMeteringReport, HIPFiscalMeteringReport.Id);
            }

            if (ItemId > 0)
            {
                // Item is replaced by the returned entity, so DataChanged gets the saved version.
                // Example: ItemId 42 gives UpdateAsync(Item, 42) and an "updated" notification.
                Item = await service.UpdateAsync(Item, ItemId);

                BrinotroNotificationService.NotifyItemUpdated();
            }
            else
            {
                Item = await service.InsertAsync(Item);

                BrinotroNotificationService.NotifyItemCreated();
            }

            isEditing = false;

            await DataChanged.InvokeAsync(Item);

            StateHasChanged();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }
    
    private string GetStyle()
    {
        if (!IsEditable)
        {
            return "pointer-events:none;";
        }
        
        return "cursor:pointer;";
    }
    
    /// <summary>
    /// Example: previous "5" and value "7" give the green background; value "5", or a null previous
    /// value, gives no color.
    /// </summary>
    private string GetColor()
    {
        if (PreviousRevisionValue == null || Value == PreviousRevisionValue)
        {
            return null;
        }
        
        return "background-color: #43d658;";
    }
    
    /// <summary>
    /// For a daily report, stamps LastModifiedDateUI on the section named by Section, using local
    /// time. Other sections stamp nothing but still get a remark. A HIPLabReport item gives the
    /// remark to HIPFiscalMeteringReport instead. Any other TItem is left unchanged.
    /// </summary>
    private void HandleHIPFiscalMetering()
    {
        if (Item is DailyHIPFiscalMeteringReport dHip)
        {
            switch (Section)
            {
                case HIPFiscalMeteringReportSection.DailyGasMetering:
                    dHip.DailyGasMetering.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyMassComponentData:
                    dHip.DailyMassComponentData.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyOilMetering:
                    dHip.DailyOilMetering.LastModifiedDateUI = DateTime.Now;
                    break;
                case HIPFiscalMeteringReportSection.DailyGasChromatographyAnalysis:
                    dHip.DailyGasChromatographyAnalysis.LastModifiedDateUI = DateTime.Now;
                    break;
                default:
                    break;
            }
            
            AppendReviewedRemark(dHip);
        }
        else if (Item is CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports.HIPLabReport lHip)
        {
            AppendReviewedRemark(HIPFiscalMeteringReport); // update hip report remark instead
        }
    }

    private async Task<bool> ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync()
    {
        // Only an approved daily report asks for confirmation; every other item is editable at
        // once.
        if (Item is DailyHIPFiscalMeteringReport dHip && dHip.Status == DailyHIPFiscalMeteringReportStatus.Approved)
        {
            var confirmationText = "This report is already approved, edit data will generate a new revision. Are you sure to proceed?";
            var confirm = await DialogService.OpenAsync<GenericConfirmationDialog>("Edit Approved Report",
                 new Dictionary<string, object>{ { "ConfirmationText", confirmationText } },
                 new DialogOptions {
                     Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                     Resizable = true,
                     Draggable = true
                 });

            // A dialog closed without a result gives null, which counts as a refusal here, the
            // same as false.
            return confirm == true;
        }
        
        return true;
    }
    
    /// <summary>
    /// Records "user|section|field|value" under a target revision. A draft uses its current
    /// revision; any other status uses the next one. Example: an approved report at revision 3
    /// stores the remark under revision 4. There is one RevisionRemark per revision, and
    /// SingleOrDefault throws if two share the same number.
    /// </summary>
    private void AppendReviewedRemark(CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports.DailyHIPFiscalMeteringReport hipReport)
    {
        var remarks = $"{GlobalDataSource.User.Name}|{Section}|{FieldName}|{Value}";
        // This covers a missing Evaluation; the next assignment covers an existing Evaluation
        // whose Remark is null.
        hipReport.Evaluation ??= new Evaluation { Remark = new System.Collections.ObjectModel.Collection<RevisionRemark>() };
        var revision = hipReport.Status == DailyHIPFiscalMeteringReportStatus.Draft
            ? hipReport.Revision
            : hipReport.Revision + 1;

        hipReport.Evaluation.Remark = hipReport.Evaluation.Remark ?? new System.Collections.ObjectModel.Collection<RevisionRemark>();

        var revisionRemark = hipReport.Evaluation.Remark.Where(x => x.Revision == revision).SingleOrDefault();

        if (revisionRemark != null)
        {
            revisionRemark.Remarks.Add(remarks);
        }
        else
        {
            hipReport.Evaluation.Remark.Add(new RevisionRemark
            {
                Revision = revision,
                Remarks = new System.Collections.ObjectModel.Collection<string> { remarks }
            });
        }

        // Recorded in UTC, while the section stamps in HandleHIPFiscalMetering use local time.
        hipReport.Evaluation.LastEvaluateDateTime = DateTime.UtcNow;

        // Each reviewer name is added only once, however many fields they edit.
        if (!hipReport.Evaluation.ReviewedBy.Contains(GlobalDataSource.User.Name))
        {
            hipReport.Evaluation.ReviewedBy.Add(GlobalDataSource.User.Name);
        }
    }
}
