/*
 * Shows an approve-or-reject panel for one management-of-change record inside a Radzen dialog,
 * with a required comment box and two buttons. Each button runs CheckCurrentStage on the record
 * first, which fills shared fields with the stage title, and with the status and step used if the
 * record is rejected. After a Yes in the confirm prompt, the handler sets the approver's decision.
 * It then sends the record creator an in-app message and an email. Finally it closes the dialog
 * with the filled Approver as its result. A reject also requires a non-blank comment and rewrites
 * the record's status and step before anything is sent.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;
using Message = NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages.Message;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange
{
    public class DialogFillApprovalDetail : ComponentBase
    {
        /// <summary>
        /// Set only by CheckCurrentStage; used as the suffix of the confirm prompt title, so it is
        /// null, giving a title ending in "- ", until a listed step has been seen.
        /// </summary>
        private string CurrentStage {  get; set; }
        /// <summary>
        /// Step written into Item on reject, computed by CheckCurrentStage from the step the record
        /// is at; for an unlisted step it keeps its previous value, or the enum default on first
        /// use.
        /// </summary>
        private ManagementOfChangeCurrentStep NextStageForRejeted { get; set; }
        /// <summary>
        /// Status written into Item on reject; it follows the same rules as NextStageForRejeted.
        /// </summary>
        private ManagementOfChangeStatus MocStatus { get; set; }
        /// <summary>
        /// The record being decided; its step, creator and record numbers drive the prompt,
        /// recipients and reject transition, and the reject path modifies it in place.
        /// </summary>
        [Parameter] public ManagementOfChangeRecord Item { get; set; }
        /// <summary>
        /// Read only for its ExtensionNo in the extension-approval stage title; a null value yields
        /// "Extension #".
        /// </summary>
        [Parameter] public Extension Extension { get; set; }

        [Inject]
        private IUserService UserService { get; set; } = null!;

        [Inject]
        private Radzen.DialogService DialogService { get; set; } = null!;

        [Inject]
        private AntDesign.ConfirmService ConfirmService { get; set; } = null!;

        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = null!;

        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; } = null!;

        [Inject]
        private INotificationService NotificationService { get; set; } = null!;

        [Inject]
        private IOptions<EmailConfigurations> EmailConfigurations { get; set; } = null!;

        /// <summary>
        /// Form model shared by the template form, the comment box and both buttons; its Approver
        /// is what the dialog returns.
        /// </summary>
        private Selection selection = new();
        internal class Selection
        {
            /// <summary>
            /// DateUI is stamped when the component instance is created, not when a decision is
            /// made.
            /// </summary>
            internal Approver Approver { get; set; } = new Approver()
            {
                DateUI = DateTime.Now,
            };
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The form binds to selection and calls Confirm on submit, so a valid submit closes
            // the dialog just like a confirmed button press.
            builder.OpenComponent<Radzen.Blazor.RadzenTemplateForm<Selection>>(0);
            builder.AddAttribute(1, "Data", selection);
            builder.AddAttribute(2, "Submit", EventCallback.Factory.Create<Selection>(this, Confirm));
            // The EditContext the form passes in is ignored; the body is built from component
            // state only.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)(context => formBuilder => BuildFormContent(formBuilder)));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.AddAttribute(2, "style", "margin-bottom: 15px;");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<Radzen.Blazor.RadzenLabel>(5);
            builder.AddAttribute(6, "Text", "Comment");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-8");
            builder.OpenComponent<AntDesign.TextArea>(9);
            builder.AddAttribute(10, "Name", "Comment");
            builder.AddAttribute(11, "Style", "width:100%; height:200px; display: block;");
            // Value, ValueChanged and ValueExpression together form a two-way binding, so typing
            // writes straight into selection.Approver.Comment, which the reject check reads later.
            builder.AddAttribute(12, "Value", selection.Approver.Comment);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { selection.Approver.Comment = value; }));
            builder.AddAttribute(14, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => selection.Approver.Comment));
            builder.CloseComponent();
            builder.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(15);
            // Evaluated per render, so the required-comment popup shows only while the comment is
            // null or empty; whitespace-only text hides it but is still refused on reject.
            builder.AddAttribute(16, "Visible", string.IsNullOrEmpty(selection.Approver.Comment));
            builder.AddAttribute(17, "Component", "Comment");
            builder.AddAttribute(18, "Text", "Comment is required.");
            builder.AddAttribute(19, "Popup", true);
            builder.AddAttribute(20, "Style", "position: relative;");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row");
            builder.AddAttribute(23, "style", "margin-bottom: 15px;");
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "col-12");

            builder.OpenComponent<AntDesign.Button>(26);
            builder.AddAttribute(27, "Style", "width:45%;");
            builder.AddAttribute(28, "Class", "approveButtonStyle");
            // Approve does not check the comment, so approval proceeds with an empty one.
            builder.AddAttribute(29, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowConfirmationDialogAsync));
            builder.AddAttribute(30, "Type", "primary");
            builder.AddAttribute(31, "Size", "large");
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(contentBuilder => BuildButtonContent(contentBuilder, "safety-certificate", "Approve")));
            builder.CloseComponent();

            builder.OpenComponent<AntDesign.Button>(33);
            builder.AddAttribute(34, "Style", "width:45%;");
            builder.AddAttribute(35, "Class", "rejectButtonStyle");
            // Reject goes through ShowRejectDialogAsync, which enforces a non-blank comment before
            // prompting.
            builder.AddAttribute(36, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ShowRejectDialogAsync));
            builder.AddAttribute(37, "Type", "primary");
            builder.AddAttribute(38, "Size", "large");
            builder.AddAttribute(39, "ChildContent", (RenderFragment)(contentBuilder => BuildButtonContent(contentBuilder, "close-circle", "Reject")));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private static void BuildButtonContent(RenderTreeBuilder builder, string iconType, string text)
        {
            builder.OpenComponent<AntDesign.Icon>(0);
            builder.AddAttribute(1, "Class", "anticon-big");
            builder.AddAttribute(2, "Type", iconType);
            builder.AddAttribute(3, "Theme", "outline");
            builder.CloseComponent();
            // The text is placed into raw markup without encoding; both callers pass fixed labels.
            builder.AddMarkupContent(4, $"<span style=\"font-size: 18px; margin-left: 0px;\">{text}</span>");
        }

        /// <summary>
        /// Hands selection.Approver back to whoever opened the dialog as its result.
        /// </summary>
        private void Confirm()
        {
            DialogService.Close(selection.Approver);
        }

        async Task ShowConfirmationDialogAsync()
        {
            CheckCurrentStage(Item);

            // A manual record number, when flagged, replaces the generated one in the prompt,
            // message subject, email subject and search link.
            var recordNo = Item.HasManualRecordNumber ? Item.ManualRecordNumber : Item.RecordNumber;
            var content = $"Are you sure want to approve record no #{recordNo} ?";
            var title = $"Management of Change - {CurrentStage}";
            // Blocks until the user picks Yes or No; any answer other than Yes leaves the
            // selection and Item untouched.
            var result = await ConfirmService.Show(OneOf.OneOf<string, RenderFragment>.FromT0(content), title, AntDesign.ConfirmButtons.YesNo, AntDesign.ConfirmIcon.Warning);

            if (result == AntDesign.ConfirmResult.Yes)
            {
                // Approval only records the decision on the Approver; unlike reject, the Item's
                // status and step are not changed here.
                selection.Approver.ApprovalStatus = ApprovalStatus.Approve;
                try
                {
                    // A fresh scope gives the unit-of-work message service its own lifetime; it is
                    // disposed when the block ends, so the service is not used after it.
                    using (var scope = ServiceProvider.CreateScope())
                    {
                        await GetGenericNotificationService(scope).InsertAsync(new Message
                        {
                            Subject = recordNo,
                            Content = "Your management of change has been approved!",
                            Users = [
                                Item.CreatedBy,
                            ],
                        });

                        // The redirection link is the configured base followed directly by the
                        // path, so the base must end with a separator for the URL to join
                        // correctly.
                        var requestEmail = new SendEmailRequest()
                        {
                            EmailTemplate = "MOCEmailTemplate",
                            Sender = "test@gmail.com",
                            Receipient = Item.CreatedBy,
                            Subject = $"Management Of Change Form {recordNo} Approval",
                            RequestParameterDictionary = new Dictionary<string, string>()
                            {
                                { "UserName", await GetFullNameAsync(Item.CreatedBy) },
                                { "Title", "Management Of Change Form Approved" },
                                { "Message", $"Please be informed that your management of change form {recordNo} which have already been approved. <br/> Please have a look on it." },
                                { "RedirectionLink", $"{EmailConfigurations.Value.EmailRedirectionLink}Operation/ManagementOfChange?search={recordNo}" }
                            }
                        };

                        // A new CancellationToken is never cancelled, so the send cannot be
                        // aborted from here.
                        await NotificationService.SendEmailAsync(requestEmail, new CancellationToken());
                    }
                }
                catch (Exception e)
                {
                    // Any failure in the message insert, name lookup or email send is reported and
                    // swallowed; whatever already succeeded is not undone.
                    BrinotroNotificationService.NotifyException(e);
                }
                // Runs after the try block, so the dialog closes with the decision even when
                // notifying the creator failed.
                Confirm();
            }
        }
        async Task ShowRejectDialogAsync()
        {
            // Whitespace-only comments are refused here even though the form validator accepts
            // them.
            if (string.IsNullOrWhiteSpace(selection.Approver.Comment))
            {
                BrinotroNotificationService.NotifyWarning("Comment is required.");
                return;
            }

            // Must run before Item is changed below, because it reads the step that the rejection
            // then overwrites.
            CheckCurrentStage(Item);

            var recordNo = Item.HasManualRecordNumber ? Item.ManualRecordNumber : Item.RecordNumber;
            var content = $"Are you sure want to reject record no #{recordNo} ?";
            var title = $"Management of Change - {CurrentStage}";
            var result = await ConfirmService.Show(OneOf.OneOf<string, RenderFragment>.FromT0(content), title, AntDesign.ConfirmButtons.YesNo, AntDesign.ConfirmIcon.Warning);

            if (result == AntDesign.ConfirmResult.Yes)
            {
                selection.Approver.ApprovalStatus = ApprovalStatus.Reject;
                // Example: a record at AuthorizeApprove becomes status Draft and step
                // Endoresement; one at CloseOutApproval returns to Approved at CloseOutRequest.
                // These changes happen before notifications and stay even if they fail.
                Item.ManagementOfChangeStatus = MocStatus;
                Item.ManagementOfChangeCurrentStep = NextStageForRejeted;
                try
                {
                    using (var scope = ServiceProvider.CreateScope())
                    {
                        await GetGenericNotificationService(scope).InsertAsync(new Message
                        {
                            Subject = recordNo,
                            Content = "Your management of change has been rejected!",
                            Users = [
                                Item.CreatedBy,
                            ],
                        });

                        var requestEmail = new SendEmailRequest()
                        {
                            EmailTemplate = "MOCEmailTemplate",
                            Sender = "test@gmail.com",
                            Receipient = Item.CreatedBy,
                            Subject = $"Management Of Change Form {recordNo} Rejected",
                            RequestParameterDictionary = new Dictionary<string, string>()
                            {
                                { "UserName", await GetFullNameAsync(Item.CreatedBy) },
                                { "Title", "Management Of Change Form Rejected" },
                                { "Message", $"Please be informed that your management of change form {recordNo} which have already been rejected. <br/> Please have a look on it." },
                                { "RedirectionLink", $"{EmailConfigurations.Value.EmailRedirectionLink}Operation/ManagementOfChange?search={recordNo}" }
                            }
                        };

                        await NotificationService.SendEmailAsync(requestEmail, new CancellationToken());
                    }
                }
                catch (Exception e)
                {
                    BrinotroNotificationService.NotifyException(e);
                }
                // Like approval, the dialog closes with the Approver whether or not the
                // notifications succeeded.
                Confirm();
            }
        }
        /// <summary>
        /// Returns the person's full name for the email greeting, or an empty string when the
        /// lookup throws; a null person also ends up here, because reading FullName then throws.
        /// </summary>
        private async Task<string> GetFullNameAsync(string email)
        {
            try
            {
                return (await UserService.GetPersonAsync(email)).FullName;
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps the record's current step to a display title and to the status and step a rejection
        /// sends it back to; each case moves the record one step back.
        /// </summary>
        private void CheckCurrentStage(ManagementOfChangeRecord item)
        {
            // Steps not listed match no case, so all three fields keep the values from the
            // previous call, or their defaults on the first one.
            switch (item.ManagementOfChangeCurrentStep)
            {
                case ManagementOfChangeCurrentStep.Endoresement:
                    CurrentStage = "Endorsement";
                    MocStatus = ManagementOfChangeStatus.Draft;
                    NextStageForRejeted = ManagementOfChangeCurrentStep.Create;
                    break;
                case ManagementOfChangeCurrentStep.AuthorizeApprove:
                    CurrentStage = "Authorisation & Approval";
                    MocStatus = ManagementOfChangeStatus.Draft;
                    NextStageForRejeted = ManagementOfChangeCurrentStep.Endoresement;
                    break;
                case ManagementOfChangeCurrentStep.ExtensionApproval:
                    CurrentStage = $"Extension #{Extension?.ExtensionNo}";
                    MocStatus = ManagementOfChangeStatus.PendingReview;
                    NextStageForRejeted = ManagementOfChangeCurrentStep.ExtensionRequest;
                    break;
                case ManagementOfChangeCurrentStep.CloseOutApproval:
                    CurrentStage = "Close-Out";
                    // A refused close-out leaves the change approved, as it was when the close-out
                    // was requested.
                    MocStatus = ManagementOfChangeStatus.Approved;
                    NextStageForRejeted = ManagementOfChangeCurrentStep.CloseOutRequest;
                    break;
            }
        }

        /// <summary>
        /// The unit-of-work service is returned through its generic-service interface, so callers
        /// see only generic operations such as InsertAsync.
        /// </summary>
        private Brinotro.Core.Domain.Services.IGenericService<Message> GetGenericNotificationService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<Message, INotificationUnitOfWork>>();
        }
    }
}
