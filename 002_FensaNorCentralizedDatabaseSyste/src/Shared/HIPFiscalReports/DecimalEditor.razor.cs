/*
 * Shows a decimal cell as a plain div that turns into a RadzenNumeric input when clicked, and
 * saves the committed value through scoped generic services. A click checks edit permission and,
 * for an approved daily report, asks for confirmation before `isEditing` switches which branch
 * `BuildRenderTree` emits. On commit, the parent is told the new value, section timestamps and a
 * review remark are written into the report, then the report and `Item` are persisted and
 * listeners are notified. The background colour flags a nonzero difference or a change from the
 * previous revision value.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Approvals;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Brinotro.Core.Domain.Services;

using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports
{
    /// <summary>
    /// `TItem` selects which `IUnitGenericService` is resolved to update or insert `Item`.
    /// </summary>
    public class DecimalEditor<TItem> : ComponentBase where TItem : class
    {
        [Parameter] public decimal? Value { get; set; }
        [Parameter] public TItem Item { get; set; }
        [Parameter] public long ItemId { get; set; }
        [Parameter] public bool IsEditable { get; set; } = true;
        [Parameter] public bool IsRequired { get; set; }
        [Parameter] public HIPFiscalMeteringReportSection Section { get; set; }
        [Parameter] public bool IsDifferenceValueNotZero { get; set; }
        [Parameter] public decimal? PreviousRevisionValue { get; set; }
        [Parameter] public string FieldName { get; set; }
        [Parameter] public DailyHIPFiscalMeteringReport HIPFiscalMeteringReport { get; set; }

        [Inject] private IServiceProvider ServiceProvider { get; set; }
        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject] private IUserService UserService { get; set; }
        [Inject] private DialogService DialogService { get; set; }
        [Inject] private IGlobalDataSource GlobalDataSource { get; set; }

        [Parameter] public EventCallback<decimal?> ValueChanged { get; set; }
        [Parameter] public EventCallback<string> OnDataUpdate { get; set; }
        [Parameter] public EventCallback<TItem> ItemChanged { get; set; }
        [Parameter] public EventCallback<TItem> DataChanged { get; set; }

        /// <summary>
        /// Picks the rendered branch: true shows the numeric input, false shows the clickable
        /// read-only div.
        /// </summary>
        private bool isEditing;



        /// <summary>
        /// Resolved from the scope created in `StopEdit`, so the service lives only for one save.
        /// </summary>
        private IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider
              .GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        private IGenericService<DailyHIPFiscalMeteringReport> GetHIPFiscalMeteringReportGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider
              .GetRequiredService<IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }


        /// <summary>
        /// `IsEditable` short-circuits the `&amp;&amp;`, so no permission call is made for
        /// non-editable cells.
        /// </summary>
        private async Task StartEdit()
        {
            var hasPermission = IsEditable
                              && await UserService.CheckHasPermissionAsync(null, new UserODataService.Brinotro.Service.User.Domain.Roles.Permission() { Name = "AvailabilityAndReliability", HasReadPermissoin = true, HasWritePermission = true });

            if (hasPermission)
            {
                // Edit mode starts only if the dialog was confirmed; items that are not approved
                // daily reports get true without a dialog.
                isEditing = await ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync();
                StateHasChanged();
            }

        }

    private void MouseLeave()
    {
      isEditing = false;
      StateHasChanged();
    }

    private async Task StopEdit()
    {

      try
      {
        // The parent's bound value is updated first; `HandleHIPFiscalMetering` then mutates the
        // report before anything is persisted.
        await ValueChanged.InvokeAsync(Value);
        HandleHIPFiscalMetering();


        using (var scope = ServiceProvider.CreateScope())
        {
          var genericService = GetGenericService(scope);
          // The separately passed report is saved before `Item`, so lab-report remarks written
          // into it are stored too.
          if (HIPFiscalMeteringReport != null)
          {
            await GetHIPFiscalMeteringReportGenericService(scope).UpdateAsync(HIPFiscalMeteringReport, HIPFiscalMeteringReport.Id);
          }

          // A positive `ItemId` means an existing record; zero or negative inserts, and the insert
          // result is not assigned back to `Item`.
          if (ItemId > 0)
          {
            Item = await genericService.UpdateAsync(Item, ItemId);
            BrinotroNotificationService.NotifyItemUpdated();
          }
          else
          {
            await genericService.InsertAsync(Item);
            BrinotroNotificationService.NotifyItemCreated();
          }

          // Reached only if every save succeeded; on an exception the catch below reports it and
          // the input stays open.
          isEditing = false;
          await ItemChanged.InvokeAsync(Item);
          await DataChanged.InvokeAsync(Item);
          StateHasChanged();
        }
      }
      catch (Exception ex)
      {
        BrinotroNotificationService.NotifyException(ex);
      }
    }

    private string GetStyle()
    {
      return IsEditable
             ? "cursor:pointer;"
             : "pointer-events:none;";
    }

    /// <summary>
    /// A nonzero difference wins over a revision change. With previous 5 and value 6, the cell is
    /// green; with no previous value, null is returned and the style string just ends in a space.
    /// </summary>
    private string GetColor()
    {

      if (IsDifferenceValueNotZero)
      {
        return "background-color: #bf4f14;";
      }
      else if (PreviousRevisionValue.HasValue && PreviousRevisionValue != Value)
      {
        return "background-color: #43d658;";
      }

      return null;
    }

    /// <summary>
    /// Only the sub-record named by `Section` gets a UI timestamp; any other section value stamps
    /// nothing but still records a remark.
    /// </summary>
    private void HandleHIPFiscalMetering()
    {

      if (Item is DailyHIPFiscalMeteringReport dailyHIPFiscalMeteringReport)
      {
        switch (Section)
        {
          case HIPFiscalMeteringReportSection.DailyGasMetering:
            dailyHIPFiscalMeteringReport.DailyGasMetering.LastModifiedDateUI = DateTime.Now;
            break;
          case HIPFiscalMeteringReportSection.DailyMassComponentData:
            dailyHIPFiscalMeteringReport.DailyMassComponentData.LastModifiedDateUI = DateTime.Now;
            break;
          case HIPFiscalMeteringReportSection.DailyOilMetering:
            dailyHIPFiscalMeteringReport.DailyOilMetering.LastModifiedDateUI = DateTime.Now;
            break;
          case HIPFiscalMeteringReportSection.DailyGasChromatographyAnalysis:
            dailyHIPFiscalMeteringReport.DailyGasChromatographyAnalysis.LastModifiedDateUI = DateTime.Now;
            break;
        }

        AppendReviewedRemark(dailyHIPFiscalMeteringReport);
      }
      else if (Item is HIPLabReport)
      {
        // For a lab report the remark goes to the parent daily report parameter, not to `Item`.
        AppendReviewedRemark(HIPFiscalMeteringReport);
      }

    }

    private async Task<bool> ConfirmationOnEditApprovedHIPFiscalMeteringReportAsync()
    {
      if (Item is DailyHIPFiscalMeteringReport report && report.Status == DailyHIPFiscalMeteringReportStatus.Approved)
      {
        string dialogText = $"This report is already approved, edit data will generate a new revision. Are you sure to proceed?";
        var result = await DialogService.OpenAsync<GenericConfirmationDialog>(
          "Edit Approved Report",
          new Dictionary<string, object> { { "ConfirmationText", dialogText } }
          , new DialogOptions()
          {
            Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
            Resizable = true,
            Draggable = true,
          });

        StateHasChanged();

        // A dialog closed without choosing returns null, which counts as declined.
        return result == true;
      }

      return true;
    }

    private void AppendReviewedRemark(DailyHIPFiscalMeteringReport hipReport)
    {

      // The remark is pipe-separated as user name, section, field name and the new value.
      var reviewRemarks = $"{GlobalDataSource.User.Name}|{Section}|{FieldName}|{Value}";

      hipReport.Evaluation = hipReport.Evaluation ?? new Evaluation() { Remark = new System.Collections.ObjectModel.Collection<RevisionRemark>() };
      // A published report keeps remarks under its current revision; otherwise they go to the next
      // revision, e.g. Revision 3 Approved stores under 4.
      int revision = hipReport.Status == DailyHIPFiscalMeteringReportStatus.Published ? hipReport.Revision : hipReport.Revision + 1;

      hipReport.Evaluation.Remark = hipReport.Evaluation.Remark ?? new System.Collections.ObjectModel.Collection<RevisionRemark>();

      // `SingleOrDefault` throws if two remarks share a revision; in `StopEdit` that exception is
      // caught and shown as a notification.
      var revisionRemark = hipReport.Evaluation.Remark.Where(x => x.Revision == revision).SingleOrDefault();

      if (revisionRemark != null)
      {
        revisionRemark.Remarks.Add(reviewRemarks);
      }
      else
      {
        hipReport.Evaluation.Remark.Add(new RevisionRemark { Revision = revision, Remarks = new System.Collections.ObjectModel.Collection<string>() { reviewRemarks } });

      }
      hipReport.Evaluation.LastEvaluateDateTime = DateTime.UtcNow;

      // Each user name is listed once in `ReviewedBy`, however many fields they edit.
      if (!hipReport.Evaluation.ReviewedBy.Contains(GlobalDataSource.User.Name))
        hipReport.Evaluation.ReviewedBy.Add(GlobalDataSource.User.Name);
    }

    /// <summary>
    /// Sequence numbers are constants so Blazor can diff each branch; the edit branch returns early
    /// so only one branch is rendered.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      if (isEditing)
      {
        builder.OpenComponent<RadzenNumeric<decimal?>>(0);
        // `Change` runs `StopEdit` to save, while the `ValueChanged` handler keeps the local
        // `Value` in step with the input.
        builder.AddAttribute(1, "Change", EventCallback.Factory.Create<decimal?>(this, StopEdit));
        builder.AddAttribute(2, "ShowUpDown", false);
        builder.AddAttribute(3, "Value", Value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, newValue => { Value = newValue; }));
        builder.AddAttribute(5, "ValueExpression", (System.Linq.Expressions.Expression<Func<decimal?>>)(() => Value));
        builder.CloseComponent();
        return;
      }

      builder.OpenElement(6, "div");
      builder.AddAttribute(7, "style", GetStyle() + " " + GetColor());
      builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartEdit));
      if (Value.HasValue)
      {
        // The display is rounded to three places (1.23456 shows 1.235), while the stored `Value`
        // keeps full precision.
        builder.AddContent(9, Math.Round(Value.Value, 3));
      }
      else if (IsEditable)
      {
        builder.AddContent(10, "N/A");
      }
      builder.CloseElement();
    }
  }
}
