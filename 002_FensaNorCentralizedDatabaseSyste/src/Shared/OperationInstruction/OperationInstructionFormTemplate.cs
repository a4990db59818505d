/*
 * Drives one OperationInstructionRecord through its steps: InitialCreation (draft), endorsement
 * pending, approval pending, Completed. On init it loads up to 100 users as candidates and, for an
 * untouched draft, proposes endorsers and approvers from the first DefaultApprover record. Every
 * transition changes the step and status on Item, adds an ApprovalHistory snapshot to the stage
 * concerned, saves through a service resolved in a fresh scope, and only then e-mails the next
 * people. The rendered buttons follow the same state: Save and Submit while a draft, Approve and
 * Reject only for a user with a pending row in the current stage.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.DefaultApprovers;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using System.Collections.ObjectModel;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;
using Step = ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions.OperationInstructionCurrentStep;

namespace FensaNor.CentralizedDatabaseSystem.Shared.OperationInstruction;

/// <summary>
/// The form of one operation instruction: filled in and given its endorsers and approvers (the
/// designated approvers are proposed), submitted for endorsement, endorsed by every endorser, then
/// approved by one approver. A rejection sends it back to its creation with status Rejected. Each
/// step e-mails the people who act next.
/// </summary>
public class OperationInstructionFormTemplate : ComponentBase
{
    /// <summary>
    /// Mutated in place by every input and transition, and replaced by the inserted record on the
    /// first save.
    /// </summary>
    [Parameter] public OperationInstructionRecord Item { get; set; }

    /// <summary>
    /// True when the form is the whole page rather than a dialog's content.
    /// </summary>
    [Parameter] public bool IsPage { get; set; }

    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private IGlobalDataSource GlobalDataSource { get; set; }
    [Inject] private IScopedMediator Mediator { get; set; }
    [Inject] private INotificationService NotificationService { get; set; }
    [Inject] private DialogService DialogService { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }

    /// <summary>
    /// The candidate people for both pickers; SetApprovers only adds rows for e-mails found here.
    /// </summary>
    private List<Approver> users = new();

    /// <summary>
    /// A rejected instruction is back at InitialCreation, so it counts as a draft again and becomes
    /// editable.
    /// </summary>
    private bool IsDraft => Item.OperationInstructionCurrentStep == Step.InitialCreation;

    /// <summary>
    /// Null RecordNumber falls back to Title for dialog and e-mail texts; an empty string is kept
    /// as is.
    /// </summary>
    private string RecordNo => Item.RecordNumber ?? Item.Title;

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // Only the first 100 users are fetched, so people beyond them cannot be picked or
            // proposed.
            var result = await Mediator.SendAsync(new GetUsersQuery { Skip = 0, Top = 100 });
            users = (result?.Data ?? []).Select(x => new Approver { Email = x.Email, Name = x.Name, Department = x.Department, Designation = x.Position }).ToList();

            // Defaults are proposed only for a draft with no rows in either stage, so picks
            // already saved are never overwritten.
            if (IsDraft && Item.Endorsement.ManagerApprovals.Count == 0 && Item.Approval.ManagerApprovals.Count == 0)
            {
                // Disposing the scope at the end of the method also disposes the scoped service
                // resolved from it.
                using var serviceScope = ServiceProvider.CreateScope();
                var defaultApprover = await serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DefaultApprover, IManagementOfChangeUnitOfWork>>().Get().FirstOrDefaultAsync();
                if (defaultApprover != null)
                {
                    SetApprovers(Item.Endorsement, defaultApprover.LineManagers);
                    SetApprovers(Item.Approval, defaultApprover.ApprovingAuthorities);
                }
            }
        }
        catch (Exception ex)
        {
            // On failure the form still renders, with whatever users had been loaded.
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Keeps the rows of e-mails still picked and adds rows for new ones; e-mails of no known user
    /// are left out.
    /// </summary>
    private void SetApprovers(Approval approval, IEnumerable<string> emails)
    {
        // Null emails becomes an empty list, which removes every row of the stage.
        var picked = (emails ?? []).ToList();
        // Keeping the existing row objects preserves their status, comment and signature. Example:
        // rows a and b, picked b and c, gives b's old row followed by a new row for c if c is a
        // known user.
        var rows = approval.ManagerApprovals.Where(x => picked.Contains(x.Approver.Email)).ToList();
        rows.AddRange(users.Where(x => picked.Contains(x.Email) && rows.All(row => row.Approver.Email != x.Email))
            .Select(x => new ManagerApproval { Approver = new Approver { Email = x.Email, Name = x.Name, Department = x.Department, Designation = x.Designation } }));
        // The stage receives a new collection rather than an edited one.
        approval.ManagerApprovals = new Collection<ManagerApproval>(rows);
    }

    private async Task SaveAsync()
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<OperationInstructionRecord, IManagementOfChangeUnitOfWork>>();
            // Id 0 marks a record never stored; the inserted result carries the Id that the record
            // number is built from.
            if (Item.Id == 0)
            {
                // ??= keeps a CreatedBy already set and fills it from the signed-in user only when
                // null.
                Item.CreatedBy ??= GlobalDataSource.User?.Email;
                Item = await service.InsertAsync(Item);
            }

            if (string.IsNullOrEmpty(Item.RecordNumber))
            {
                // D5 pads the Id to five digits: Id 42 gives OI-00042, while Id 123456 gives
                // OI-123456 unpadded.
                Item.RecordNumber = $"OI-{Item.Id:D5}";
            }

            // Runs after an insert too, which stores the record number that only exists once the
            // Id is known.
            await service.UpdateAsync(Item, Item.Id);
            BrinotroNotificationService.NotifyItemUpdated();
        }
        catch (Exception ex)
        {
            // A failure is reported through the notification service and not rethrown to the
            // caller.
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    private async Task SubmitForEndorsementAsync()
    {
        // Both stages need a row, since endorsement and approval each wait for at least one
        // answer.
        if (Item.Endorsement.ManagerApprovals.Count == 0 || Item.Approval.ManagerApprovals.Count == 0)
        {
            BrinotroNotificationService.NotifyWarning("Select at least one endorser and one approver.");
            return;
        }

        // Resetting every row of both stages means a resubmission after a rejection starts with no
        // old answers or comments.
        foreach (var row in Item.Endorsement.ManagerApprovals.Concat(Item.Approval.ManagerApprovals))
        {
            row.Approver.ApprovalStatus = ApprovalStatus.Pending;
            row.Approver.Comment = null;
        }

        // The history snapshots the endorsement rows as they stand at submission.
        Item.Endorsement.ApprovalHistories.Add(NewHistory(ApprovalAction.Submit, Item.Endorsement));
        Item.OperationInstructionCurrentStep = Step.EndorsementPendingForApproval;
        Item.OperationInstructionStatus = OperationInstructionStatus.PendingForApproval;
        await SaveAsync();
        // Only endorsers are mailed now; approvers hear once endorsement is complete.
        await SendEmailAsync(Item.Endorsement.ManagerApprovals.Select(x => x.Approver.Email), "Endorsement Request", "is waiting for your endorsement");
    }

    /// <summary>
    /// The stage the current user answers in: the endorsement while the instruction waits for
    /// endorsement, the approval while it waits for approval, provided the user is listed there
    /// and has not answered yet.
    /// </summary>
    private (Approval Stage, ManagerApproval Row) PendingAnswer()
    {
        var stage = Item.OperationInstructionCurrentStep switch
        {
            Step.EndorsementPendingForApproval => Item.Endorsement,
            Step.ApprovalPendingForApproval => Item.Approval,
            _ => null,
        };
        // The match ignores case here, whereas SetApprovers and the picker compare e-mails
        // exactly.
        var row = stage?.ManagerApprovals.FirstOrDefault(x => string.Equals(x.Approver.Email, GlobalDataSource.User?.Email, StringComparison.OrdinalIgnoreCase)
            && x.Approver.ApprovalStatus == ApprovalStatus.Pending);
        return (stage, row);
    }

    /// <summary>
    /// Records the current user's answer with the remark asked for in the confirmation dialog.
    /// Endorsement goes on once every endorser approved, approval once one approver approved; a
    /// rejection returns the instruction to its creation.
    /// </summary>
    private async Task AnswerAsync(bool approve)
    {
        // Resolved before the dialog opens; a null row (user not listed or already answered) ends
        // the method after the dialog.
        var (stage, row) = PendingAnswer();
        var result = await DialogService.OpenAsync<GenericApprovalConfirmationDialog>(approve ? "Approve" : "Reject",
            new Dictionary<string, object> { { "ConfirmationText", $"Are you sure to {(approve ? "approve" : "reject")} {RecordNo}?" } });
        // The dialog is expected to return a (confirmed, remark) tuple; closing it any other way
        // leaves everything unchanged.
        if (result is not ValueTuple<bool, string> confirmed || !confirmed.Item1 || row == null)
        {
            return;
        }

        row.Approver.ApprovalStatus = approve ? ApprovalStatus.Approved : ApprovalStatus.Rejected;
        row.Approver.Comment = confirmed.Item2;
        // The answer time is local, whereas NewHistory stamps UTC.
        row.Approver.DateUI = DateTime.Now;
        row.Approver.Signature = approve ? row.Approver.Name : string.Empty;
        // Added after the row is updated, so the snapshot includes this answer.
        stage.ApprovalHistories.Add(NewHistory(approve ? ApprovalAction.Approve : ApprovalAction.Reject, stage));

        if (!approve)
        {
            // A rejection in either stage goes back to the draft; the rows keep their answers
            // until the next submission resets them.
            Item.OperationInstructionCurrentStep = Step.InitialCreation;
            Item.OperationInstructionStatus = OperationInstructionStatus.Rejected;
            await SaveAsync();
            await SendEmailAsync([Item.CreatedBy], "Rejected", "has been rejected");
        }
        else if (stage == Item.Endorsement && stage.ManagerApprovals.All(x => x.Approver.ApprovalStatus == ApprovalStatus.Approved))
        {
            Item.OperationInstructionCurrentStep = Step.ApprovalPendingForApproval;
            await SaveAsync();
            await SendEmailAsync(Item.Approval.ManagerApprovals.Select(x => x.Approver.Email), "Approval Request", "is waiting for your approval");
        }
        else if (stage == Item.Approval)
        {
            Item.OperationInstructionCurrentStep = Step.Completed;
            Item.OperationInstructionStatus = OperationInstructionStatus.Approved;
            await SaveAsync();
            await SendEmailAsync([Item.CreatedBy], "Approved", "has been approved");
        }
        else
        {
            // A partial endorsement is saved without a step change or e-mail.
            await SaveAsync();
        }
    }

    /// <summary>
    /// The history gets its own list, but the rows in it are the same objects as the stage's.
    /// </summary>
    private ApprovalHistory NewHistory(ApprovalAction action, Approval stage) => new()
    {
        Date = DateTime.UtcNow,
        ApprovalAction = action,
        ActionBy = GlobalDataSource.User?.Email,
        ManagerApprovals = new Collection<ManagerApproval>(stage.ManagerApprovals.ToList()),
    };

    private async Task SendEmailAsync(IEnumerable<string> recipients, string subject, string message)
    {
        // Null or empty addresses, such as a missing CreatedBy, are skipped.
        foreach (var recipient in recipients.Where(x => !string.IsNullOrEmpty(x)))
        {
            // Each recipient has its own try, so one failed send doesn't stop the rest.
            try
            {
                // With RecordNo OI-00042 and subject "Approved" the subject reads "Operation
                // Instruction OI-00042 Approved"; the link points at the record's Id.
                await NotificationService.SendEmailAsync(new SendEmailRequest
                {
                    EmailTemplate = "MOCEmailTemplate",
                    Sender = GlobalDataSource.User?.Email,
                    Receipient = recipient,
                    Subject = $"Operation Instruction {RecordNo} {subject}",
                    RequestParameterDictionary = new Dictionary<string, string>
                    {
                        { "Title", $"Operation Instruction {subject}" },
                        { "Message", $"Please be informed that operation instruction {RecordNo} {message}." },
                        { "RedirectionLink", $"operation/operationinstruction/{Item.Id}" },
                    },
                });
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", IsPage ? "py-2 px-5" : "py-2");
        builder.OpenElement(2, "h4");
        // Uses RecordNumber directly, so a record not yet saved shows no number.
        builder.AddContent(3, $"Operation Instruction {Item.RecordNumber}");
        builder.CloseElement();
        builder.OpenElement(4, "p");
        builder.AddAttribute(5, "class", "oi-status");
        builder.AddContent(6, $"Step: {Item.OperationInstructionCurrentStep} · Status: {Item.OperationInstructionStatus}");
        builder.CloseElement();

        builder.OpenComponent<RadzenStack>(7);
        builder.AddComponentParameter(8, "Orientation", Orientation.Horizontal);
        builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(buttons =>
        {
            // Outside a draft the buttons depend on PendingAnswer, so a completed instruction, or
            // a user with nothing pending, gets none.
            if (IsDraft)
            {
                AddButton(buttons, 0, "Save", "save", ButtonStyle.Primary, SaveAsync);
                AddButton(buttons, 1, "Submit For Endorsement", "send", ButtonStyle.Success, SubmitForEndorsementAsync);
            }
            else if (PendingAnswer().Row != null)
            {
                AddButton(buttons, 2, "Approve", "check", ButtonStyle.Success, () => AnswerAsync(true));
                AddButton(buttons, 3, "Reject", "close", ButtonStyle.Danger, () => AnswerAsync(false));
            }
        }));
        builder.CloseComponent();

        AddField(builder, 10, "Title", field =>
        {
            field.OpenComponent<RadzenTextBox>(0);
            field.AddComponentParameter(1, "Name", "Title");
            field.AddComponentParameter(2, "Value", Item.Title);
            field.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Title = value));
            // Title, Field and Description are editable only while a draft.
            field.AddComponentParameter(4, "Disabled", !IsDraft);
            field.CloseComponent();
        });
        AddField(builder, 11, "Field", field =>
        {
            field.OpenComponent<RadzenDropDown<OperationInstructionField>>(0);
            field.AddComponentParameter(1, "Data", Enum.GetValues<OperationInstructionField>());
            field.AddComponentParameter(2, "Value", Item.OperationInstructionField);
            field.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<OperationInstructionField>(this, value => Item.OperationInstructionField = value));
            field.AddComponentParameter(4, "Disabled", !IsDraft);
            field.CloseComponent();
        });
        AddField(builder, 12, "Description", field =>
        {
            field.OpenComponent<RadzenTextArea>(0);
            field.AddComponentParameter(1, "Name", "Description");
            field.AddComponentParameter(2, "Value", Item.Description);
            field.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Description = value));
            field.AddComponentParameter(4, "Disabled", !IsDraft);
            field.AddComponentParameter(5, "Style", "width: 100%;");
            field.CloseComponent();
        });
        AddField(builder, 13, "Endorsers", field => BuildApprovers(field, Item.Endorsement));
        AddField(builder, 14, "Approvers", field => BuildApprovers(field, Item.Approval));
        builder.CloseElement();
    }

    /// <summary>
    /// The region lets every button reuse inner sequences 0 to 4; the caller's sequence keeps
    /// buttons apart.
    /// </summary>
    private void AddButton(RenderTreeBuilder builder, int sequence, string text, string icon, ButtonStyle style, Func<Task> click)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenButton>(0);
        builder.AddComponentParameter(1, "Text", text);
        builder.AddComponentParameter(2, "Icon", icon);
        builder.AddComponentParameter(3, "ButtonStyle", style);
        // Created with this as receiver, so the form re-renders after the click's task finishes.
        builder.AddComponentParameter(4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, click));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Lays out a label in a three-column cell and its input in the remaining nine of a grid row.
    /// </summary>
    private static void AddField(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-1");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-3");
        builder.AddContent(4, label);
        builder.CloseElement();
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-9");
        builder.AddContent(7, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The picker of a stage's people while the instruction is a draft, and the list of them with
    /// their answers.
    /// </summary>
    private void BuildApprovers(RenderTreeBuilder builder, Approval stage)
    {
        if (IsDraft)
        {
            // The picked users themselves are the value (no ValueProperty, which Radzen resolves
            // through a System.Linq.Dynamic.Core member missing from the version served here).
            builder.OpenComponent<RadzenDropDown<IEnumerable<Approver>>>(0);
            builder.AddComponentParameter(1, "Data", users);
            builder.AddComponentParameter(2, "TextProperty", "Name");
            builder.AddComponentParameter(4, "Multiple", true);
            builder.AddComponentParameter(5, "AllowFiltering", true);
            // Recomputed each render from the rows by e-mail; a row whose e-mail isn't among users
            // is listed below but not shown as picked, so the next change in the picker drops it.
            builder.AddComponentParameter(6, "Value", users.Where(x => stage.ManagerApprovals.Any(row => row.Approver.Email == x.Email)).ToList());
            // Picker changes go through SetApprovers, which keeps the answers of rows still
            // picked.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<IEnumerable<Approver>>(this, picked => SetApprovers(stage, picked.Select(x => x.Email))));
            builder.AddComponentParameter(8, "Style", "width: 100%;");
            builder.CloseComponent();
        }

        builder.OpenElement(9, "ul");
        builder.AddAttribute(10, "class", "oi-approvers");
        foreach (var row in stage.ManagerApprovals)
        {
            builder.OpenElement(11, "li");
            // Lists every row of the stage with its answer and comment, in draft and later steps
            // alike.
            builder.AddContent(12, $"{row.Approver.Name} · {row.Approver.ApprovalStatus} {row.Approver.Comment}");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
