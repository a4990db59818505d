/*
 * Builds a hand-written form for one management-of-change record, driven by
 * Item.ManagementOfChangeCurrentStep. The step decides which buttons appear, whether the
 * identification fields are enabled, which approval sections are shown and which of them lets
 * approvers be picked. SCE codes are loaded once at initialization for their drop-down. Saving
 * stores the record through a fresh service scope. Submitting a stage resets its approvers'
 * answers, moves the step and status on, saves, then e-mails each approver; requesting an
 * extension appends an extension and saves. Errors in loading, saving, uploading and each e-mail
 * are caught and shown as notifications.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Workspaces;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Attachments;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;
using FileParameter = FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI.FileParameter;
using Step = ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagementOfChangeCurrentStep;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange;

/// <summary>
/// The form of one management-of-change record: identification, residual risk, attachments and
/// SCE code are filled in while the record is being created; each stage's approvers are picked in
/// its ApproverDataGrid and the stage is submitted for approval here, which e-mails the approvers.
/// The approvers answer in the grids.
/// </summary>
public class MOCFormTemplate : ComponentBase
{
    /// <summary>
    /// Workspace under which uploaded risk evaluation attachments are stored.
    /// </summary>
    private const string AttachmentWorkspace = "RiskEvaluationAttachment";

    /// <summary>
    /// The residual risk drop-down lists exactly these four values in this order, unlike the other
    /// enum fields, which list every value.
    /// </summary>
    private static readonly RiskLevels[] RiskLevelOptions = [RiskLevels.LowRisk, RiskLevels.MediumRisk, RiskLevels.HighRisk, RiskLevels.VeryHighRisk];

    [Parameter] public ManagementOfChangeRecord Item { get; set; }

    /// <summary>
    /// True when the form is the whole page rather than a dialog's content.
    /// </summary>
    [Parameter] public bool IsPage { get; set; }

    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private IGlobalDataSource GlobalDataSource { get; set; }
    [Inject] private IWorkspaceService WorkspaceService { get; set; }
    [Inject] private INotificationService NotificationService { get; set; }
    [Inject] private DialogService DialogService { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }

    /// <summary>
    /// Starts empty so the drop-down can render before loading finishes, and stays empty if loading
    /// fails.
    /// </summary>
    private ICollection<string> sceCodes = new List<string>();

    private Step CurrentStep => Item.ManagementOfChangeCurrentStep;

    /// <summary>
    /// Identification, risk and attachments can be changed until the record goes to endorsement.
    /// </summary>
    private bool IsDraft => CurrentStep is Step.InitialCreation or Step.RiskEvaluation or Step.Endorsement;

    /// <summary>
    /// Null until an extension has been requested. Several checks compare an extension with it to
    /// decide which one may still be edited.
    /// </summary>
    private Extension LastExtension => Item.Extensions.LastOrDefault();

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // A scope per call gives scope-local service instances, which are disposed when the
            // try block ends.
            using var serviceScope = ServiceProvider.CreateScope();
            // The query sorts the codes, and the projection to strings happens after it returns,
            // so the drop-down shows them in SCECode order.
            sceCodes = (await serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<SCEElementRecord, IManagementOfChangeUnitOfWork>>()
                .Get().OrderBy(x => x.SCECode).ToCollectionAsync()).Select(x => x.SCECode).ToList();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Inserts a new record (stamping its originator and record number) or updates the stored one.
    /// A saved draft goes on to the endorsement step, where its endorsers are picked.
    /// </summary>
    private async Task SaveAsync()
    {
        try
        {
            // Saving a draft always moves it to Endorsement with Draft status, even when it is
            // already there. Records past endorsement keep their step and status.
            if (IsDraft)
            {
                Item.ManagementOfChangeCurrentStep = Step.Endorsement;
                Item.ManagementOfChangeStatus = ManagementOfChangeStatus.Draft;
            }

            using var serviceScope = ServiceProvider.CreateScope();
            var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<ManagementOfChangeRecord, IManagementOfChangeUnitOfWork>>();
            // Id 0 marks an unsaved record. It is inserted first, and Item is replaced by the
            // returned entity so its generated Id can feed the record number.
            if (Item.Id == 0)
            {
                // ??= keeps an originator set earlier and uses the current user's e-mail only when
                // none is set.
                Item.CreatedBy ??= GlobalDataSource.User?.Email;
                Item = await service.InsertAsync(Item);
            }

            if (string.IsNullOrEmpty(Item.RecordNumber))
            {
                // The Id is padded to at least five digits: Id 42 gives "MOC-00042", while Id
                // 123456 gives "MOC-123456".
                Item.RecordNumber = $"MOC-{Item.Id:D5}";
            }

            // Runs for new records too, so a record number set just after insert is stored. An
            // existing number is never overwritten.
            await service.UpdateAsync(Item, Item.Id);
            BrinotroNotificationService.NotifyItemUpdated();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Sends the stage the record is in to its approvers: their answers are reset to pending, the
    /// record moves to the stage's approval step and each approver gets an e-mail.
    /// </summary>
    private async Task SubmitForApprovalAsync()
    {
        // Picks the stage from the current step. Authorisation, Extension and CloseOut have their
        // own arms, and any other step falls to the last arm; for example, Step.Endorsement gives
        // EndorsementApproval with PendingForLineManagerApproval. The stage text goes into the
        // e-mail subject and title.
        var (approvals, nextStep, status, stage) = CurrentStep switch
        {
            Step.Authorisation => (Item.AuthorisationAndApproval.ManagerApprovals, Step.AuthorisationApproval, ManagementOfChangeStatus.PendingForAuthorityApproval, "Authorisation & Approval"),
            Step.Extension => (LastExtension?.ManagerApprovals, Step.ExtensionApproval, ManagementOfChangeStatus.Pending, "Extension"),
            Step.CloseOut => (Item.CloseOut.ManagerApprovals, Step.CloseOutApproval, ManagementOfChangeStatus.PendingForCloseOut, "Close-Out"),
            _ => (Item.Endorsement.ManagerApprovals, Step.EndorsementApproval, ManagementOfChangeStatus.PendingForLineManagerApproval, "Endorsement"),
        };

        // Null arises when the Extension step has no extension. An empty list stops submission
        // before anything is changed.
        if (approvals == null || approvals.Count == 0)
        {
            BrinotroNotificationService.NotifyWarning("Select at least one approver.");
            return;
        }

        // Answers, comments and signatures from an earlier round are cleared so each approver
        // answers afresh.
        foreach (var approval in approvals)
        {
            approval.Approver.ApprovalStatus = ApprovalStatus.Pending;
            approval.Approver.Comment = null;
            approval.Approver.Signature = null;
        }

        Item.ManagementOfChangeCurrentStep = nextStep;
        Item.ManagementOfChangeStatus = status;
        // None of the approval steps counts as a draft step, so SaveAsync keeps the step and
        // status just set.
        await SaveAsync();

        // When HasManualRecordNumber is set, the manual number replaces the generated one in the
        // e-mail text.
        var recordNo = Item.HasManualRecordNumber ? Item.ManualRecordNumber : Item.RecordNumber;
        foreach (var approval in approvals)
        {
            // Each send has its own try, so one failed e-mail is reported and the rest are still
            // attempted.
            try
            {
                await NotificationService.SendEmailAsync(new SendEmailRequest
                {
                    EmailTemplate = "MOCEmailTemplate",
                    Sender = GlobalDataSource.User?.Email,
                    Receipient = approval.Approver.Email,
                    Subject = $"Management Of Change Form {recordNo} {stage} Approval Request",
                    RequestParameterDictionary = new Dictionary<string, string>
                    {
                        { "UserName", approval.Approver.Name },
                        { "Title", $"Management Of Change Form {stage} Approval Request" },
                        { "Message", $"Please be informed that management of change form {recordNo} is waiting for your approval." },
                        { "RedirectionLink", $"operation/managementofchange/{Item.Id}" },
                    },
                });
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }
    }

    /// <summary>
    /// Opens the next extension of an approved temporary change; its approvers are picked in its
    /// grid and it is submitted like the other stages.
    /// </summary>
    private async Task RequestExtensionAsync()
    {
        // ExtensionNo counts from 1, so with two existing extensions the new one is #3. Its review
        // date starts at today.
        Item.Extensions.Add(new Extension { ExtensionNo = Item.Extensions.Count + 1, ReviewDateUI = DateTime.Today });
        Item.ManagementOfChangeCurrentStep = Step.Extension;
        Item.ManagementOfChangeStatus = ManagementOfChangeStatus.Extension;
        await SaveAsync();
    }

    private async Task PreviewAsync()
    {
        // The whole record goes in as the Item parameter, with the shared options from
        // Constants.Constant.DialogOptions.
        await DialogService.OpenAsync<MOCFormPreview>("Management Of Change Preview",
            new Dictionary<string, object> { { "Item", Item } },
            Constants.Constant.DialogOptions);
    }

    /// <summary>
    /// Stores each picked file in the workspace and lists it among the risk evaluation's
    /// attachments.
    /// </summary>
    private async Task UploadAsync(InputFileChangeEventArgs e)
    {
        try
        {
            // Files are handled one at a time. A failure stops the loop, so files already stored
            // stay attached and later ones are skipped.
            foreach (var file in e.GetMultipleFiles())
            {
                // The stream is capped at 10 × 1024 × 1024 bytes (10 MB). A larger file throws,
                // which lands in the catch.
                using var stream = file.OpenReadStream(10 * 1024 * 1024);
                var stored = await WorkspaceService.UploadAsync(AttachmentWorkspace, new FileParameter(stream, file.Name));
                // Only the stored file's Id and the file name are kept. The attachment lives on
                // Item alone until the record is saved.
                Item.RiskEvaluation.Attachments.Add(new Attachment { FileId = stored.Id, FileName = file.Name });
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Page mode adds horizontal padding that dialog content does not need.
        builder.AddAttribute(1, "class", IsPage ? "py-2 px-5" : "py-2");

        builder.OpenElement(2, "h4");
        builder.AddContent(3, $"Management Of Change {Item.RecordNumber}");
        builder.CloseElement();
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "moc-status");
        builder.AddContent(6, $"Step: {CurrentStep} · Status: {Item.ManagementOfChangeStatus}");
        builder.CloseElement();

        builder.OpenComponent<RadzenStack>(7);
        builder.AddComponentParameter(8, "Orientation", Orientation.Horizontal);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)BuildButtons);
        builder.CloseComponent();

        builder.OpenRegion(10);
        BuildIdentification(builder);
        builder.CloseRegion();

        builder.OpenRegion(11);
        // Endorsement is always shown, is the only section with DisplayLineManager set, and never
        // carries the approved-record flag.
        BuildApprovalSection(builder, "Endorsement Approvers", Item.Endorsement.ManagerApprovals, null, 2, Step.EndorsementApproval, Step.Endorsement, true, false);
        builder.CloseRegion();

        // The >= tests rely on the numeric order of the step enum: a later section appears once
        // the record reaches its step and stays visible after that.
        if (CurrentStep >= Step.Authorisation)
        {
            builder.OpenRegion(12);
            // Authorisation carries the approved-record flag only while there is no extension.
            // After that, the last extension carries it.
            BuildApprovalSection(builder, "Authorisation Approvers", Item.AuthorisationAndApproval.ManagerApprovals, null, 3, Step.AuthorisationApproval, Step.Authorisation, false, LastExtension == null);
            builder.CloseRegion();
        }

        // Each extension gets its own section in list order, and the flags passed make only the
        // last one editable.
        foreach (var extension in Item.Extensions)
        {
            builder.OpenRegion(13);
            BuildApprovalSection(builder, $"Extension #{extension.ExtensionNo}", extension.ManagerApprovals, extension, 4, Step.ExtensionApproval, Step.Extension, false, extension == LastExtension);
            builder.CloseRegion();
        }

        if (CurrentStep >= Step.CloseOut)
        {
            builder.OpenRegion(14);
            // Close-out never carries the approved-record flag.
            BuildApprovalSection(builder, "MOC Close-out (Approving Authority)", Item.CloseOut.ManagerApprovals, null, 4, Step.CloseOutApproval, Step.CloseOut, false, false);
            builder.CloseRegion();
        }

        builder.CloseElement();
    }

    private void BuildButtons(RenderTreeBuilder builder)
    {
        AddButton(builder, 0, "Preview", "visibility", ButtonStyle.Light, PreviewAsync);
        // Save appears only in the draft steps (initial creation, risk evaluation, endorsement),
        // the same steps in which the form fields are enabled.
        if (IsDraft)
        {
            AddButton(builder, 1, "Save", "save", ButtonStyle.Primary, SaveAsync);
        }

        // Submit is offered only in a stage's editing step, not in its approval step, so a stage
        // cannot be resubmitted while it awaits answers.
        if (CurrentStep is Step.Endorsement or Step.Authorisation or Step.Extension or Step.CloseOut)
        {
            AddButton(builder, 2, "Submit For Approval", "send", ButtonStyle.Success, SubmitForApprovalAsync);
        }

        // Offered only for a temporary change that has been approved at close-out.
        if (CurrentStep == Step.CloseOut && Item.ManagementOfChangeStatus == ManagementOfChangeStatus.Approved
            && Item.Identification.CategoriesOfChange == CategoriesOfChange.Temporary)
        {
            AddButton(builder, 3, "Request Extension", "update", ButtonStyle.Secondary, RequestExtensionAsync);
        }
    }

    private void AddButton(RenderTreeBuilder builder, int sequence, string text, string icon, ButtonStyle style, Func<Task> click)
    {
        // Each button sits in a region, so all buttons share the inner numbers 0 to 4. The outer
        // sequences 0 to 3 stay stable when some buttons are left out.
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenButton>(0);
        builder.AddComponentParameter(1, "Text", text);
        builder.AddComponentParameter(2, "Icon", icon);
        builder.AddComponentParameter(3, "ButtonStyle", style);
        builder.AddComponentParameter(4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, click));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildIdentification(RenderTreeBuilder builder)
    {
        // Captured once per render; the setters below write into this object directly.
        var identification = Item.Identification;
        builder.OpenComponent<RadzenFieldset>(0);
        builder.AddComponentParameter(1, "Text", "Identification and Risk Evaluation");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(fields =>
        {
            AddField(fields, 0, "Title Of Change", Input<RadzenTextBox, string>("TitleOfChange", Item.TitleOfChange, value => Item.TitleOfChange = value));
            AddField(fields, 1, "Description of Change", Input<RadzenTextArea, string>("DescriptionOfChange", identification.DescriptionOfChange, value => identification.DescriptionOfChange = value));
            AddField(fields, 2, "Equipment Tag Number", Input<RadzenTextBox, string>("EquipmentTagNumber", identification.EquipmentTagNumber, value => identification.EquipmentTagNumber = value));
            AddField(fields, 3, "Duration of Change (Days)", Input<RadzenNumeric<int>, int>("DurationOfChange", identification.DurationOfChange, value => identification.DurationOfChange = value));
            AddField(fields, 4, "Field", Choice("ManagementOfChangeField", Enum.GetValues<ManagementOfChangeField>(), Item.ManagementOfChangeField, value => Item.ManagementOfChangeField = value));
            AddField(fields, 5, "Categories for Change", Choice("CategoriesOfChange", Enum.GetValues<CategoriesOfChange>(), identification.CategoriesOfChange, value => identification.CategoriesOfChange = value));
            AddField(fields, 6, "Residual Risk Level", Choice("ResidualRiskRiskLevel", RiskLevelOptions, Item.RiskEvaluation.ResidualRiskRiskLevel, value => Item.RiskEvaluation.ResidualRiskRiskLevel = value));
            AddField(fields, 7, "SCE(s) Affected", Input<RadzenSwitch, bool>("SCEAffected", identification.SCEAffected, value => identification.SCEAffected = value));
            AddField(fields, 8, "SCE(s) Code Number", Choice("SCETagNumber", sceCodes, identification.SCETagNumber, value => identification.SCETagNumber = value));
            // The label shows the attachment count. The names are always listed, but the file
            // picker is added only for drafts.
            AddField(fields, 9, $"Attachments ({Item.RiskEvaluation.Attachments.Count})", attachments =>
            {
                foreach (var attachment in Item.RiskEvaluation.Attachments)
                {
                    attachments.OpenElement(0, "div");
                    attachments.AddAttribute(1, "class", "moc-attachment");
                    attachments.AddContent(2, attachment.FileName);
                    attachments.CloseElement();
                }

                if (IsDraft)
                {
                    // multiple lets one pick raise a single OnChange carrying several files, which
                    // UploadAsync walks through.
                    attachments.OpenComponent<InputFile>(3);
                    attachments.AddComponentParameter(4, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadAsync));
                    attachments.AddAttribute(5, "multiple", true);
                    attachments.CloseComponent();
                }
            });
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Puts the label in a 3-column cell and the input in the remaining 9. The region keeps each
    /// field's inner numbering separate.
    /// </summary>
    private static void AddField(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-1");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-3");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddComponentParameter(5, "Text", label);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "col-9");
        builder.AddContent(8, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns a fragment rather than rendering at once, so callers can pass it to AddField. The
    /// value and setter are captured when the fragment is created, and the input is disabled
    /// outside the draft steps.
    /// </summary>
    private RenderFragment Input<TComponent, TValue>(string name, TValue value, Action<TValue> setValue) where TComponent : IComponent => builder =>
    {
        builder.OpenComponent<TComponent>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(4, "Disabled", !IsDraft);
        builder.AddComponentParameter(5, "Style", "width: 100%;");
        builder.CloseComponent();
    };

    /// <summary>
    /// Same as Input but renders a RadzenDropDown over the given options, for example every
    /// ManagementOfChangeField value from Enum.GetValues.
    /// </summary>
    private RenderFragment Choice<TValue>(string name, IEnumerable<TValue> options, TValue value, Action<TValue> setValue) => builder =>
    {
        builder.OpenComponent<RadzenDropDown<TValue>>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "Data", options);
        builder.AddComponentParameter(3, "Value", value);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(5, "Disabled", !IsDraft);
        builder.AddComponentParameter(6, "Style", "width: 100%;");
        builder.CloseComponent();
    };

    /// <summary>
    /// One stage's approvers. The grid is editable (approvers can be picked) only in the stage's
    /// own editing step; in every other step it is disabled, which is when its approvers can tick
    /// their own row and fill in their answer.
    /// </summary>
    private void BuildApprovalSection(RenderTreeBuilder builder, string title, ICollection<ManagerApproval> approvals, Extension extension,
        int gridStep, Step approvalStep, Step editingStep, bool displayLineManager, bool holdsApprovedRecord)
    {
        builder.OpenComponent<RadzenFieldset>(0);
        builder.AddComponentParameter(1, "Text", title);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(grid =>
        {
            if (extension != null)
            {
                AddField(grid, 0, "Duration extended by (Days)", input =>
                {
                    input.OpenComponent<RadzenNumeric<int>>(0);
                    input.AddComponentParameter(1, "Name", "DurationExtended");
                    input.AddComponentParameter(2, "Value", extension.DurationExtended);
                    input.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<int>(this, value => extension.DurationExtended = value));
                    // The extension's duration can be changed only in the Extension step, and only
                    // on the newest extension.
                    input.AddComponentParameter(4, "Disabled", CurrentStep != Step.Extension || extension != LastExtension);
                    input.CloseComponent();
                });
            }

            grid.OpenComponent<ApproverDataGrid>(1);
            grid.AddComponentParameter(2, "Item", Item);
            grid.AddComponentParameter(3, "ManagerApprovals", approvals);
            grid.AddComponentParameter(4, "Extension", extension);
            // Past extensions stay disabled even during the Extension step, because only
            // LastExtension is being edited.
            grid.AddComponentParameter(5, "Disabled", CurrentStep != editingStep || (extension != null && extension != LastExtension));
            grid.AddComponentParameter(6, "DisplayLineManager", displayLineManager);
            // gridStep is a plain number for the grid: 2 for endorsement, 3 for authorisation, and
            // 4 for extensions and close-out. It is separate from the Step enum.
            grid.AddComponentParameter(7, "CurrentStep", gridStep);
            grid.AddComponentParameter(8, "ApprovalStep", approvalStep);
            // The grid gets the approved-record flag only when this section holds it and the
            // record's status is Approved.
            grid.AddComponentParameter(9, "IsApprovedRecord", holdsApprovedRecord && Item.ManagementOfChangeStatus == ManagementOfChangeStatus.Approved);
            grid.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
