/*
 * Renders a read-only preview of a management-of-change record inside a dialog, building the whole
 * form in C# with a RenderTreeBuilder instead of Razor markup. On initialization it disables the
 * inputs and loads the sorted SCE codes from a scoped service, then asks for a re-render so the
 * code dropdown gets its data. BuildRenderTree wraps everything in a Radzen template form bound to
 * Item, and BuildFormContent lays out the identification, risk, attachment, recommendation,
 * approver, extension and close-out sections, each drawn by a small Build method. Shared helpers
 * open one render region per call so every fragment can number its sequences from zero.
 * AddValueBinding supplies the Value, ValueChanged and ValueExpression triple for bound inputs.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange
{
    using AntDesign;
    using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
    using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
    using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;
    using FensaNor.CentralizedDatabaseSystem.Domain.Workspaces;
    using FensaNor.CentralizedDatabaseSystem.Notifications;
    using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
    using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using OneOf;
    using Radzen;
    using Radzen.Blazor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Brinotro.Core.Domain.Extensions;
    using Brinotro.Core.Domain.Services;
    using Microsoft.Extensions.DependencyInjection;
    using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts;
    using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions;
    using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
    using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications;
    using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements;

    public class MOCFormPreview : ComponentBase
    {
        /// <summary>
        /// The record being previewed. Every section reads and binds straight into it and its
        /// nested objects (Identification, RiskEvaluation, Endorsement, AuthorisationAndApproval,
        /// Extensions, CloseOut), so edits made through the inputs change this instance directly.
        /// </summary>
        [Parameter] public ManagementOfChangeRecord Item { get; set; }

        [Inject] private DialogService DialogService { get; set; }

        [Inject] private IStringLocalizer<Resource> stringLocalizer { get; set; }

        [Inject] private IServiceProvider ServiceProvider { get; set; }

        [Inject] private IWorkspaceService WorkspaceService { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }

        [Inject] private IGlobalDataSource GlobalDataSource { get; set; }

        [Inject] private ConfirmService ConfirmService { get; set; }

        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }

        private readonly string folder = "RiskEvaluationAttachment";
        /// <summary>
        /// Lookup read by OnInheritRadioChanged and OnResidualRadioChanged. Its keys are two
        /// characters: the last character of a likelihood name followed by the last character of a
        /// consequence name.
        /// </summary>
        private readonly IDictionary<string, RiskLevels> riskMatrixDictionary = new Dictionary<string, RiskLevels>();

        /// <summary>
        /// Stays null until LoadSCECodeAsync succeeds, and stays unchanged if loading fails. It is
        /// handed as Data to the SCE code dropdown.
        /// </summary>
        protected ICollection<string> sceCodes;

        string strExtension1Class { get; set; } = "moh-disable-div";
        string strExtension2Class { get; set; } = "moh-disable-div";
        string strExtension3Class { get; set; } = "moh-disable-div";
        string strExtension4Class { get; set; } = "moh-disable-div";
        string strExtension5Class { get; set; } = "moh-disable-div";

        /// <summary>
        /// Number of Descriptions columns per AntDesign breakpoint: two on lg and wider, one on md
        /// and narrower. RenderDescriptions passes this same dictionary to every section, so a
        /// change here alters the layout of the whole form.
        /// </summary>
        private Dictionary<string, int> responsiveColumn = new()
                {
                    { "xxl", 2 },
                    { "xl", 2 },
                    { "lg", 2 },
                    { "md", 1 },
                    { "sm", 1 },
                    { "xs", 1 }
                };



        /// <summary>
        /// Passed as Disabled to most inputs, to every radio group and to every approver grid.
        /// OnInitializedAsync sets it to true before anything is rendered.
        /// </summary>
        private bool disableAllInput = false;
        /// <summary>
        /// Written only by OnSCEAffectedChange, together with the model flag.
        /// </summary>
        private bool disableSCETagNumber = false;

        /// <summary>
        /// The disable flag is set before the await. Any render that happens while the SCE query is
        /// still pending is therefore already read-only.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            this.disableAllInput = true; // Set to true for preview mode
            await LoadSCECodeAsync();
        }

        private async Task LoadSCECodeAsync()
        {
            // A failure in scope creation, service resolution, the query or the projection is
            // reported through the notification service, and sceCodes keeps its previous value.
            try
            {
                // The scope, and the service resolved from it, are disposed when this method
                // returns. The query therefore has to be fully materialized with ToCollectionAsync
                // inside the method.
                using var serviceScope = this.ServiceProvider.CreateScope();
                var sceElements = await this.GetGenericSCEService(serviceScope)
                    .Get()
                    .OrderBy(x => x.SCECode)
                    .ToCollectionAsync();

                // Only the codes are kept, in the SCECode order the query returned. Duplicate
                // codes, if any, are kept as they come.
                this.sceCodes = sceElements.Select(x => x.SCECode).ToList();

                // Requests a re-render so the dropdown picks up the freshly loaded codes.
                this.StateHasChanged();
            }
            catch (Exception ex)
            {
                this.BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Fetches the file by its FileId and passes its stream, together with the file name, to
        /// the JavaScript function downloadFileFromStream. A null response does nothing, and
        /// exceptions go to the notification service.
        /// </summary>
        private async Task DownloadAsync(ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Attachments.Attachment attachment)
        {
            try
            {
                var fileResp = await this.WorkspaceService.DownloadAsync(attachment.FileId);
                if (fileResp is not null)
                {
                    // DotNetStreamReference lets the JavaScript side read the .NET stream. The
                    // using disposes the reference once the interop call has returned.
                    using var streamRef = new DotNetStreamReference(fileResp.Stream);
                    await this.JSRuntime.InvokeVoidAsync("downloadFileFromStream", attachment.FileName, streamRef);
                }
            }
            catch (Exception ex)
            {
                this.BrinotroNotificationService.NotifyException(ex);
            }
        }
        /// <summary>
        /// Asks a Yes/No question. Any answer other than Yes sets e.Cancel so the close is
        /// cancelled; Yes removes the attachment from Item.RiskEvaluation.Attachments. The
        /// component re-renders in both cases, so the attachment count in the header stays current.
        /// </summary>
        private async Task OnRemoveAttachmentButtonClickAsync(CloseEventArgs<MouseEventArgs> e, ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Attachments.Attachment item)
        {
            var body = "Are you sure want to remove this attachment?";
            var title = "Risk Evaluation - Remove Attachment";

            if (await ConfirmService.Show(body, title, ConfirmButtons.YesNo, ConfirmIcon.Warning) != ConfirmResult.Yes)
            {
                e.Cancel = true;
            }
            else
            {
                this.Item.RiskEvaluation.Attachments.Remove(item);
            }

            StateHasChanged();
        }

        /// <summary>
        /// Closes with false. Together with SubmitAsync, which closes with true, this lets whoever
        /// opened the dialog tell a dismissal from a submission.
        /// </summary>
        private void OnCloseDialogClicked()
        {
            DialogService.Close(false);
        }

        /// <summary>
        /// The submitted record is not used. The only effect is the optional close with true, and
        /// the method returns a completed task so it fits the asynchronous Submit callback.
        /// </summary>
        protected Task SubmitAsync(ManagementOfChangeRecord args, bool closeDialog = true)
        {

            if (closeDialog) { DialogService.Close(true); }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Handler for the SCE switch's OnChange. It keeps the local flag and writes the new value
        /// into the model, because the switch is bound through Checked and OnChange rather than
        /// through AddValueBinding.
        /// </summary>
        private void OnSCEAffectedChange(bool isSCEAffected)
        {
            disableSCETagNumber = isSCEAffected;
            this.Item.Identification.SCEAffected = isSCEAffected;
        }
        
        /// <summary>
        /// Builds the lookup key from the enum names: it takes the last character of the
        /// likelihood's ToString and the last character of the consequence's ToString, likelihood
        /// first. For example, names ending in "4" and "2" give the key "42". An enum name is never
        /// empty, so Substring(Length - 1) always has a character to take.
        /// </summary>
        private void OnInheritRadioChanged()
        {
            string likelihood = Item.RiskEvaluation.InheritRiskLikelihood.ToString();
            string consequence = Item.RiskEvaluation.InheritRiskConsequence.ToString();

            var likelihoodSubstring = likelihood.Substring(likelihood.Length - 1);
            var consequenceSubstring = consequence.Substring(consequence.Length - 1);

            string receivedCode = likelihoodSubstring + consequenceSubstring;

            // The result goes into the model, and the Risk Level button reads it on the next
            // render.
            Item.RiskEvaluation.InheritRiskRiskLevel = this.riskMatrixDictionary[receivedCode];
        }

        /// <summary>
        /// Same derivation as OnInheritRadioChanged, using the residual fields. Both methods
        /// produce keys in one format and share a single dictionary.
        /// </summary>
        private void OnResidualRadioChanged()
        {
            string likelihood = Item.RiskEvaluation.ResidualRiskLikelihood.ToString();
            string consequence = Item.RiskEvaluation.ResidualRiskConsequence.ToString();

            var likelihoodSubstring = likelihood.Substring(likelihood.Length - 1);
            var consequenceSubstring = consequence.Substring(consequence.Length - 1);

            string receivedCode = likelihoodSubstring + consequenceSubstring;

            Item.RiskEvaluation.ResidualRiskRiskLevel = this.riskMatrixDictionary[receivedCode];


        }

        /// <summary>
        /// Resolves the unit generic service, typed with the management-of-change unit of work, and
        /// returns it through the IGenericService interface. GetRequiredService throws when the
        /// service is not registered, and the catch in LoadSCECodeAsync reports that error.
        /// </summary>
        private IGenericService<SCEElementRecord> GetGenericSCEService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<SCEElementRecord, IManagementOfChangeUnitOfWork>>();
        }

        /// <summary>
        /// The form's Data is Item, and its Submit callback forwards to SubmitAsync with
        /// closeDialog set to true.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<ManagementOfChangeRecord>>(0);
            builder.AddComponentParameter(1, "Data", this.Item);
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<ManagementOfChangeRecord>(this, args => this.SubmitAsync(args, true)));
            // The EditContext argument is ignored. Every render returns BuildFormContent as the
            // form's child fragment.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => this.BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out a sticky header holding a back button and a divider, then a scrollable column
        /// of sections. The top-level sequence numbers in this method are distinct and increasing;
        /// each helper receives one of them and wraps its own output in a region.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2 px-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row sticky-top moh-step-div");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-1");
            // Text-style back arrow button that dismisses the dialog through OnCloseDialogClicked.
            builder.OpenComponent<AntDesign.Button>(8);
            builder.AddComponentParameter(9, "Class", "");
            builder.AddComponentParameter(10, "Type", "text");
            builder.AddComponentParameter(11, "Size", "large");
            builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnCloseDialogClicked));
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(iconBuilder =>
            {
                iconBuilder.OpenComponent<AntDesign.Icon>(0);
                iconBuilder.AddComponentParameter(1, "Class", "anticon-big");
                iconBuilder.AddComponentParameter(2, "Type", "arrow-left");
                iconBuilder.AddComponentParameter(3, "Theme", "outline");
                iconBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            AddComponent<AntDesign.Divider>(builder, 14);
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col view-dialog-content");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "py-2 px-5");
            // A null CSS class and a null style make RenderDescriptions leave out those parameters
            // entirely.
            this.RenderDescriptions(builder, 19, "Identification", null, null, this.BuildIdentification);
            builder.CloseElement();

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "py-2 px-5");
            this.RenderDescriptions(builder, 22, "Inherent Risk", null, null, this.BuildInherentRisk);
            this.RenderDescriptions(builder, 23, "Residual Risk", null, "padding-top:20px", this.BuildResidualRisk);
            // Placed between residual risk and the recommendation, so attachments appear inside
            // the risk evaluation block.
            this.BuildAttachments(builder, 24);
            this.RenderDescriptions(builder, 25, "Recommendation / Countermeasure from Risk Assessment", "borderedTitlelessDescription", "padding-top:20px", this.BuildRecommendation);
            builder.CloseElement();

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "py-2 px-5");
            // A single full-span item with an empty title that holds the grid for endorsement
            // manager approvals.
            this.RenderDescriptions(builder, 28, "Endorsement Approvers", null, null, approversBuilder =>
                RenderDescriptionsItem(approversBuilder, 0, 4, "", gridBuilder =>
                    this.RenderApproverDataGrid(gridBuilder, this.Item.Endorsement.ManagerApprovals)));
            builder.CloseElement();

            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "py-2 px-5");
            this.RenderDescriptions(builder, 31, "Authorisation Approvers", null, null, approversBuilder =>
                RenderDescriptionsItem(approversBuilder, 0, 4, "", gridBuilder =>
                    this.RenderApproverDataGrid(gridBuilder, this.Item.AuthorisationAndApproval.ManagerApprovals)));
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "py-2 px-5");
            // One Descriptions section per extension, titled with its ExtensionNo. Each loop pass
            // reuses sequence 34 but opens its own region, so Blazor matches the sections by
            // position. The foreach variable is fresh on every pass, so each lambda keeps its own
            // extension.
            foreach (var extension in this.Item.Extensions)
            {
                this.RenderDescriptions(builder, 34, $"Extension #{extension.ExtensionNo}", "moc-extension-description", null, extensionBuilder => this.BuildExtension(extensionBuilder, extension));
            }
            // The close-out section always renders after all extensions.
            this.RenderDescriptions(builder, 35, "MOC Close-out (Approving Authority)", null, "padding-top:20px", this.BuildCloseOut);
            builder.CloseElement();

            // These three closes end, in order, the scrollable content column, the outer column
            // and the outer row.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Items use span 4 or span 2. Sequence numbers only need to be unique inside this region,
        /// because RenderDescriptionsItem opens its own region for each item.
        /// </summary>
        private void BuildIdentification(RenderTreeBuilder builder)
        {
            RenderDescriptionsItem(builder, 0, 4, "Title Of Change", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.TextArea>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                // The binding takes sequences 2, 3 and 4.
                this.AddValueBinding(itemBuilder, 2, this.Item.TitleOfChange, value => this.Item.TitleOfChange = value, () => this.Item.TitleOfChange);
                itemBuilder.CloseComponent();
            });

            // A manual record number shows ManualRecordNumber. Otherwise the generated
            // RecordNumber is shown with a placeholder. The two branches use different sequences
            // (1 and 2), so switching between them replaces the item instead of reusing it.
            if (this.Item.HasManualRecordNumber)
            {
                RenderDescriptionsItem(builder, 1, 4, "Record No.", itemBuilder =>
                {
                    itemBuilder.OpenComponent<AntDesign.Input<string>>(0);
                    itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                    this.AddValueBinding(itemBuilder, 2, this.Item.ManualRecordNumber, value => this.Item.ManualRecordNumber = value, () => this.Item.ManualRecordNumber);
                    itemBuilder.CloseComponent();
                });
            }
            else
            {
                RenderDescriptionsItem(builder, 2, 4, "Record No.", itemBuilder =>
                {
                    itemBuilder.OpenComponent<AntDesign.Input<string>>(0);
                    itemBuilder.AddComponentParameter(1, "Placeholder", "To be generated after form created.");
                    itemBuilder.AddComponentParameter(2, "Disabled", this.disableAllInput);
                    this.AddValueBinding(itemBuilder, 3, this.Item.RecordNumber, value => this.Item.RecordNumber = value, () => this.Item.RecordNumber);
                    itemBuilder.CloseComponent();
                });
            }

            RenderDescriptionsItem(builder, 3, 4, "Field", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "ManagementOfChangeField", this.Item.ManagementOfChangeField,
                    value => this.Item.ManagementOfChangeField = value, () => this.Item.ManagementOfChangeField, false));

            // The numeric binding occupies sequences 2 to 4, which is why the " Days" suffix uses
            // 5.
            RenderDescriptionsItem(builder, 4, 2, "Duration of Change", itemBuilder =>
            {
                itemBuilder.OpenComponent<RadzenNumeric<int>>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                this.AddValueBinding(itemBuilder, 2, this.Item.Identification.DurationOfChange, value => this.Item.Identification.DurationOfChange = value, () => this.Item.Identification.DurationOfChange);
                itemBuilder.CloseComponent();
                itemBuilder.AddContent(5, " Days");
            });

            RenderDescriptionsItem(builder, 5, 2, "Expiry Date", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.DatePicker<DateTime>>(0);
                // Expiry Date is always disabled, whatever disableAllInput holds. The cast is
                // needed because the DatePicker's Disabled parameter is typed OneOf<bool, bool[]>,
                // and component parameters are matched by runtime type, so a plain bool would not
                // fit.
                itemBuilder.AddComponentParameter(1, "Disabled", (OneOf<bool, bool[]>)true);
                itemBuilder.AddComponentParameter(2, "Format", "yyyy/MM/dd");
                this.AddValueBinding(itemBuilder, 3, this.Item.Identification.ExpiryDateUI, value => this.Item.Identification.ExpiryDateUI = value, () => this.Item.Identification.ExpiryDateUI);
                itemBuilder.CloseComponent();
            });

            RenderDescriptionsItem(builder, 6, 4, "Description of Change", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.TextArea>(0);
                itemBuilder.AddComponentParameter(1, "Style", "height:500px;");
                itemBuilder.AddComponentParameter(2, "Disabled", this.disableAllInput);
                this.AddValueBinding(itemBuilder, 3, this.Item.Identification.DescriptionOfChange, value => this.Item.Identification.DescriptionOfChange = value, () => this.Item.Identification.DescriptionOfChange);
                itemBuilder.CloseComponent();
            });

            RenderDescriptionsItem(builder, 7, 2, "Equipment Tag Number", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.Input<string>>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                itemBuilder.AddComponentParameter(2, "Type", "text");
                itemBuilder.AddComponentParameter(3, "Style", "margin-top: 10px;");
                this.AddValueBinding(itemBuilder, 4, this.Item.Identification.EquipmentTagNumber, value => this.Item.Identification.EquipmentTagNumber = value, () => this.Item.Identification.EquipmentTagNumber);
                itemBuilder.CloseComponent();
            });

            RenderDescriptionsItem(builder, 8, 4, "Reason for Change", itemBuilder =>
            {
                this.RenderEnumRadioGroup(itemBuilder, 0, "ReasonForChange", this.Item.Identification.ReasonForChange,
                    value => this.Item.Identification.ReasonForChange = value, () => this.Item.Identification.ReasonForChange, false);

                // The free-text reason box appears only while Others is selected. The condition is
                // checked on every render, so changing the radio choice shows or hides the box.
                if (this.Item.Identification.ReasonForChange == ReasonForChange.Others)
                {
                    itemBuilder.OpenComponent<AntDesign.Input<string>>(1);
                    itemBuilder.AddComponentParameter(2, "Type", "text");
                    itemBuilder.AddComponentParameter(3, "Style", "margin-top: 10px;");
                    itemBuilder.AddComponentParameter(4, "Disabled", this.disableAllInput);
                    this.AddValueBinding(itemBuilder, 5, this.Item.Identification.OtherReasonForChange, value => this.Item.Identification.OtherReasonForChange = value, () => this.Item.Identification.OtherReasonForChange);
                    itemBuilder.CloseComponent();
                }
            });

            // Only this group, among the identification radio groups, passes localize true, so its
            // labels come from the localizer. The other groups show raw enum names.
            RenderDescriptionsItem(builder, 9, 4, "Details of Change", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "DetailOfChange", this.Item.Identification.DetailOfChange,
                    value => this.Item.Identification.DetailOfChange = value, () => this.Item.Identification.DetailOfChange, true));

            RenderDescriptionsItem(builder, 10, 2, "Categories for Change", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "CategoriesOfChange", this.Item.Identification.CategoriesOfChange,
                    value => this.Item.Identification.CategoriesOfChange = value, () => this.Item.Identification.CategoriesOfChange, false));

            RenderDescriptionsItem(builder, 11, 2, "Priority for Change", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "PriorityOfChange", this.Item.Identification.PriorityOfChange,
                    value => this.Item.Identification.PriorityOfChange = value, () => this.Item.Identification.PriorityOfChange, false));

            RenderDescriptionsItem(builder, 12, 2, "SCE(s) Affected", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.Switch>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                itemBuilder.AddComponentParameter(2, "Checked", this.Item.Identification.SCEAffected);
                itemBuilder.AddComponentParameter(3, "CheckedChildren", "Yes");
                itemBuilder.AddComponentParameter(4, "UnCheckedChildren", "No");
                itemBuilder.AddComponentParameter(5, "OnChange", EventCallback.Factory.Create<bool>(this, this.OnSCEAffectedChange));
                itemBuilder.CloseComponent();
            });

            RenderDescriptionsItem(builder, 13, 2, "SCE(s) Code Number", itemBuilder =>
            {
                // A filterable, virtualized dropdown over sceCodes, bound to SCETagNumber. It
                // shows no options while sceCodes is still null.
                itemBuilder.OpenComponent<RadzenDropDown<string>>(0);
                itemBuilder.AddComponentParameter(1, "AllowFiltering", true);
                itemBuilder.AddComponentParameter(2, "AllowVirtualization", true);
                itemBuilder.AddComponentParameter(3, "Data", this.sceCodes);
                itemBuilder.AddComponentParameter(4, "Disabled", this.disableAllInput);
                itemBuilder.AddComponentParameter(5, "Placeholder", "Select code...");
                this.AddValueBinding(itemBuilder, 6, this.Item.Identification.SCETagNumber, value => this.Item.Identification.SCETagNumber = value, () => this.Item.Identification.SCETagNumber);
                itemBuilder.CloseComponent();
            });
        }

        /// <summary>
        /// Both radio groups pass OnInheritRadioChanged as their change callback, so the level is
        /// derived again whenever likelihood or consequence changes. The button always shows the
        /// stored InheritRiskRiskLevel.
        /// </summary>
        private void BuildInherentRisk(RenderTreeBuilder builder)
        {
            RenderDescriptionsItem(builder, 0, 4, "Likelihood", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "LikelihoodLevels", this.Item.RiskEvaluation.InheritRiskLikelihood,
                    value => this.Item.RiskEvaluation.InheritRiskLikelihood = value, () => this.Item.RiskEvaluation.InheritRiskLikelihood, true, this.OnInheritRadioChanged));

            RenderDescriptionsItem(builder, 1, 4, "Consequence", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "ConsequenceLevels", this.Item.RiskEvaluation.InheritRiskConsequence,
                    value => this.Item.RiskEvaluation.InheritRiskConsequence = value, () => this.Item.RiskEvaluation.InheritRiskConsequence, true, this.OnInheritRadioChanged));

            RenderDescriptionsItem(builder, 2, 4, "Risk Level", itemBuilder =>
                this.RenderRiskLevelButton(itemBuilder, this.Item.RiskEvaluation.InheritRiskRiskLevel));
        }

        /// <summary>
        /// Mirrors BuildInherentRisk for the residual fields and OnResidualRadioChanged.
        /// </summary>
        private void BuildResidualRisk(RenderTreeBuilder builder)
        {
            RenderDescriptionsItem(builder, 0, 4, "Likelihood", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "LikelihoodLevels", this.Item.RiskEvaluation.ResidualRiskLikelihood,
                    value => this.Item.RiskEvaluation.ResidualRiskLikelihood = value, () => this.Item.RiskEvaluation.ResidualRiskLikelihood, true, this.OnResidualRadioChanged));

            RenderDescriptionsItem(builder, 1, 4, "Consequence", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "ConsequenceLevels", this.Item.RiskEvaluation.ResidualRiskConsequence,
                    value => this.Item.RiskEvaluation.ResidualRiskConsequence = value, () => this.Item.RiskEvaluation.ResidualRiskConsequence, true, this.OnResidualRadioChanged));

            RenderDescriptionsItem(builder, 2, 4, "Risk Level", itemBuilder =>
                this.RenderRiskLevelButton(itemBuilder, this.Item.RiskEvaluation.ResidualRiskRiskLevel));
        }

        /// <summary>
        /// Runs in its own region at the given sequence, so the sequences inside it start again at
        /// 0. It draws a header with the attachment count, an Empty placeholder when there are
        /// none, and a horizontal strip of cards, each with a download button, an icon and the file
        /// name.
        /// </summary>
        private void BuildAttachments(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "flex justify-between items-center my-3");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "ant-descriptions-title");
            builder.AddContent(4, "Attachments (");
            builder.AddContent(5, this.Item.RiskEvaluation.Attachments.Count);
            builder.AddContent(6, ")");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "border border-[#f0f0f0] rounded-[2px] p-4");
            builder.OpenElement(9, "div");
            // The Empty placeholder is shown inside the bordered box when there are no
            // attachments. The strip container below is still rendered, just without cards.
            if (this.Item.RiskEvaluation.Attachments.Count == 0)
            {
                builder.OpenComponent<AntDesign.Empty>(10);
                builder.AddComponentParameter(11, "Simple", true);
                builder.CloseComponent();
            }

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "overflow-x-auto space-x-2");
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "flex space-x-2");
            // Every card reuses sequences 16 to 35. Blazor matches the cards by their position in
            // the list.
            foreach (var item in this.Item.RiskEvaluation.Attachments)
            {
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "card card-compact group bg-neutral-50 border border-neutral-100 min-w-[240px] max-w-[240px] cursor-default hover:shadow hover:bg-neutral-100");

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "absolute top-1 right-1 md:hidden flex group-hover:flex");
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "join join-horizontal space-x-1");
                builder.OpenElement(22, "button");
                builder.AddAttribute(23, "type", "button");
                builder.AddAttribute(24, "class", "btn btn-ghost btn-xs btn-circle");
                // The lambda captures the current attachment, so each card's button downloads its
                // own file.
                builder.AddAttribute(25, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.DownloadAsync(item)));
                builder.AddMarkupContent(26, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M4 16v1a3 3 0 003 3h10a3 3 0 003-3v-1m-4-4l-4 4m0 0l-4-4m4 4V4\"></path></svg>");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(27, "div");
                builder.AddAttribute(28, "class", "card-body p-2 items-center text-center");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "w-10 h-10 text-neutral-500");
                builder.AddContent(31, CommonHelperUI.GetFileIcon(item.FileName));
                builder.CloseElement();
                builder.OpenElement(32, "span");
                builder.AddAttribute(33, "class", "text-xs w-full text-neutral-700 text-center leading-tight overflow-hidden break-words max-h-[2.5em]");
                // The title attribute shows the full name on hover, because the visible span is
                // cut off at a height of 2.5em.
                builder.AddAttribute(34, "title", item.FileName);
                builder.AddContent(35, item.FileName);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseRegion();
        }

        /// <summary>
        /// The item is given a null title, so no Title parameter is sent and the editor has no
        /// label cell.
        /// </summary>
        private void BuildRecommendation(RenderTreeBuilder builder)
        {
            RenderDescriptionsItem(builder, 0, 4, null, itemBuilder =>
            {
                itemBuilder.OpenComponent<RadzenHtmlEditor>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                itemBuilder.AddComponentParameter(2, "Style", "height: 500px;");
                // The binding takes sequences 3 to 5, so the toolbar content uses 6.
                this.AddValueBinding(itemBuilder, 3, this.Item.RiskEvaluation.RecommendationAndCountermeasure, value => this.Item.RiskEvaluation.RecommendationAndCountermeasure = value, () => this.Item.RiskEvaluation.RecommendationAndCountermeasure);
                // Toolbar tools in display order, with separators grouping undo/redo, text style,
                // alignment, indent and lists, colors, and font settings.
                itemBuilder.AddComponentParameter(6, "ChildContent", (RenderFragment)(toolsBuilder =>
                {
                    AddComponent<RadzenHtmlEditorUndo>(toolsBuilder, 0);
                    AddComponent<RadzenHtmlEditorRedo>(toolsBuilder, 1);
                    AddComponent<RadzenHtmlEditorSeparator>(toolsBuilder, 2);
                    AddComponent<RadzenHtmlEditorBold>(toolsBuilder, 3);
                    AddComponent<RadzenHtmlEditorItalic>(toolsBuilder, 4);
                    AddComponent<RadzenHtmlEditorUnderline>(toolsBuilder, 5);
                    AddComponent<RadzenHtmlEditorStrikeThrough>(toolsBuilder, 6);
                    AddComponent<RadzenHtmlEditorSeparator>(toolsBuilder, 7);
                    AddComponent<RadzenHtmlEditorAlignLeft>(toolsBuilder, 8);
                    AddComponent<RadzenHtmlEditorAlignCenter>(toolsBuilder, 9);
                    AddComponent<RadzenHtmlEditorAlignRight>(toolsBuilder, 10);
                    AddComponent<RadzenHtmlEditorJustify>(toolsBuilder, 11);
                    AddComponent<RadzenHtmlEditorSeparator>(toolsBuilder, 12);
                    AddComponent<RadzenHtmlEditorIndent>(toolsBuilder, 13);
                    AddComponent<RadzenHtmlEditorOutdent>(toolsBuilder, 14);
                    AddComponent<RadzenHtmlEditorUnorderedList>(toolsBuilder, 15);
                    AddComponent<RadzenHtmlEditorOrderedList>(toolsBuilder, 16);
                    AddComponent<RadzenHtmlEditorSeparator>(toolsBuilder, 17);
                    AddComponent<RadzenHtmlEditorColor>(toolsBuilder, 18);
                    AddComponent<RadzenHtmlEditorBackground>(toolsBuilder, 19);
                    AddComponent<RadzenHtmlEditorRemoveFormat>(toolsBuilder, 20);
                    AddComponent<RadzenHtmlEditorSeparator>(toolsBuilder, 21);
                    AddComponent<RadzenHtmlEditorFontName>(toolsBuilder, 22);
                    AddComponent<RadzenHtmlEditorFontSize>(toolsBuilder, 23);
                    AddComponent<RadzenHtmlEditorFormatBlock>(toolsBuilder, 24);
                }));
                itemBuilder.CloseComponent();
            });
        }

        /// <summary>
        /// Binds directly to the extension object from the loop in BuildFormContent, not to Item,
        /// so edits land on that extension.
        /// </summary>
        private void BuildExtension(RenderTreeBuilder builder, Extension extension)
        {
            RenderDescriptionsItem(builder, 0, 2, "Duration extended by ", itemBuilder =>
            {
                itemBuilder.OpenComponent<RadzenNumeric<int>>(0);
                itemBuilder.AddComponentParameter(1, "Disabled", this.disableAllInput);
                // The binding takes sequences 2 to 4, and the " Days on" suffix uses 5.
                this.AddValueBinding(itemBuilder, 2, extension.DurationExtended, value => extension.DurationExtended = value, () => extension.DurationExtended);
                itemBuilder.CloseComponent();
                itemBuilder.AddContent(5, " Days on");
            });

            RenderDescriptionsItem(builder, 1, 2, "Review Date", itemBuilder =>
            {
                itemBuilder.OpenComponent<AntDesign.DatePicker<DateTime>>(0);
                // Unlike Expiry Date, Review Date follows disableAllInput. It is cast to OneOf for
                // the same runtime parameter-type reason.
                itemBuilder.AddComponentParameter(1, "Disabled", (OneOf<bool, bool[]>)this.disableAllInput);
                itemBuilder.AddComponentParameter(2, "Format", "yyyy/MM/dd");
                this.AddValueBinding(itemBuilder, 3, extension.ReviewDateUI, value => extension.ReviewDateUI = value, () => extension.ReviewDateUI);
                itemBuilder.CloseComponent();
            });

            // Passing the extension makes RenderApproverDataGrid also send the Extension parameter
            // to the grid.
            RenderDescriptionsItem(builder, 2, 4, "", itemBuilder =>
                this.RenderApproverDataGrid(itemBuilder, extension.ManagerApprovals, extension));
        }

        /// <summary>
        /// Close-out shows the state radio group with localized labels, followed by the grid of
        /// close-out manager approvals.
        /// </summary>
        private void BuildCloseOut(RenderTreeBuilder builder)
        {
            RenderDescriptionsItem(builder, 0, 4, "", itemBuilder =>
                this.RenderEnumRadioGroup(itemBuilder, 0, "CloseOutState", this.Item.CloseOut.CloseOutState,
                    value => this.Item.CloseOut.CloseOutState = value, () => this.Item.CloseOut.CloseOutState, true));

            RenderDescriptionsItem(builder, 1, 4, "", itemBuilder =>
                this.RenderApproverDataGrid(itemBuilder, this.Item.CloseOut.ManagerApprovals));
        }

        /// <summary>
        /// Wraps one bordered AntDesign Descriptions in a region at the caller's sequence. Class
        /// and Style are sent only when they are not null, Column always receives the shared
        /// responsive dictionary, and the caller's fragment becomes ChildContent.
        /// </summary>
        private void RenderDescriptions(RenderTreeBuilder builder, int sequence, string title, string cssClass, string style, RenderFragment childContent)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AntDesign.Descriptions>(0);
            if (cssClass is not null)
            {
                builder.AddComponentParameter(1, "Class", cssClass);
            }
            builder.AddComponentParameter(2, "Title", title);
            builder.AddComponentParameter(3, "Bordered", true);
            // The cast to OneOf is needed because Column is typed OneOf<int, Dictionary<string,
            // int>>, and parameters are matched by runtime type.
            builder.AddComponentParameter(4, "Column", (OneOf<int, Dictionary<string, int>>)this.responsiveColumn);
            if (style is not null)
            {
                builder.AddComponentParameter(5, "Style", style);
            }
            builder.AddComponentParameter(6, "ChildContent", childContent);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps one DescriptionsItem in its own region. A null title leaves out the Title
        /// parameter; any other string, including an empty one, is passed through.
        /// </summary>
        private static void RenderDescriptionsItem(RenderTreeBuilder builder, int sequence, int span, string title, RenderFragment childContent)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AntDesign.DescriptionsItem>(0);
            builder.AddComponentParameter(1, "Span", span);
            if (title is not null)
            {
                builder.AddComponentParameter(2, "Title", title);
            }
            builder.AddComponentParameter(3, "ChildContent", childContent);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Generic radio group over any enum. It sets both the Value binding and
        /// CheckedValue/CheckedValueChanged, all writing through setValue, and adds the optional
        /// onChange callback only when one is given. The options come from Enum.GetValues, which
        /// orders them by underlying value.
        /// </summary>
        private void RenderEnumRadioGroup<TEnum>(RenderTreeBuilder builder, int sequence, string name, TEnum value, Action<TEnum> setValue, Expression<Func<TEnum>> valueExpression, bool localize, Action onChange = null)
            where TEnum : struct, Enum
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AntDesign.RadioGroup<TEnum>>(0);
            if (onChange is not null)
            {
                // EventCallback.Factory builds the callback from a parameterless Action, so the
                // selected value is not passed to onChange; the handler reads the model instead.
                builder.AddComponentParameter(1, "OnChange", EventCallback.Factory.Create<TEnum>(this, onChange));
            }
            builder.AddComponentParameter(2, "Disabled", this.disableAllInput);
            builder.AddComponentParameter(3, "Name", name);
            // The binding occupies sequences 4 to 6, so CheckedValue starts at 7.
            this.AddValueBinding(builder, 4, value, setValue, valueExpression);
            builder.AddComponentParameter(7, "CheckedValue", value);
            builder.AddComponentParameter(8, "CheckedValueChanged", EventCallback.Factory.Create<TEnum>(this, setValue));
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(optionsBuilder =>
            {
                foreach (var option in Enum.GetValues<TEnum>())
                {
                    optionsBuilder.OpenComponent<AntDesign.Radio<TEnum>>(0);
                    optionsBuilder.AddComponentParameter(1, "Value", option);
                    optionsBuilder.AddComponentParameter(2, "ChildContent", (RenderFragment)(labelBuilder =>
                        labelBuilder.AddContent(0, localize ? this.stringLocalizer[option.ToString()].Value : option.ToString())));
                    optionsBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Maps the level to an inline button style. Any value other than Low, Moderate or High
        /// falls through to green. The button text is the localized enum name.
        /// </summary>
        private void RenderRiskLevelButton(RenderTreeBuilder builder, RiskLevels riskLevel)
        {
            var style = riskLevel switch
            {
                RiskLevels.Low => "background-color: #FFFF99; color: black",
                RiskLevels.Moderate => "background-color: darkorange",
                RiskLevels.High => "background-color: Red",
                _ => "background-color: green",
            };

            builder.OpenComponent<RadzenButton>(0);
            builder.AddComponentParameter(1, "Style", style);
            builder.AddComponentParameter(2, "Text", this.stringLocalizer[riskLevel.ToString()].Value);
            builder.AddComponentParameter(3, "ButtonStyle", Radzen.ButtonStyle.Primary);
            builder.CloseComponent();
        }

        /// <summary>
        /// The grid always receives the whole Item, the disable flag, the approval collection and
        /// IsPreview set to true. Extension is sent only when one is given, so section grids and
        /// extension grids differ only in that parameter.
        /// </summary>
        private void RenderApproverDataGrid(RenderTreeBuilder builder, ICollection<ManagerApproval> managerApprovals, Extension extension = null)
        {
            builder.OpenComponent<ApproverDataGrid>(0);
            builder.AddComponentParameter(1, "Item", this.Item);
            if (extension is not null)
            {
                builder.AddComponentParameter(2, "Extension", extension);
            }
            builder.AddComponentParameter(3, "Disabled", this.disableAllInput);
            builder.AddComponentParameter(4, "ManagerApprovals", managerApprovals);
            builder.AddComponentParameter(5, "IsPreview", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses three consecutive sequences, so callers must leave sequence, sequence + 1 and
        /// sequence + 2 free. For example, at 4 it fills 4, 5 and 6. ValueExpression tells the
        /// input which model field it edits, which form validation uses to identify the field.
        /// </summary>
        private void AddValueBinding<TValue>(RenderTreeBuilder builder, int sequence, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
        {
            builder.AddComponentParameter(sequence, "Value", value);
            builder.AddComponentParameter(sequence + 1, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.AddComponentParameter(sequence + 2, "ValueExpression", valueExpression);
        }

        /// <summary>
        /// Opens and immediately closes a component with no parameters. It is used for the divider
        /// and for every editor toolbar tool.
        /// </summary>
        private static void AddComponent<TComponent>(RenderTreeBuilder builder, int sequence)
            where TComponent : IComponent
        {
            builder.OpenComponent<TComponent>(sequence);
            builder.CloseComponent();
        }
    }
}
