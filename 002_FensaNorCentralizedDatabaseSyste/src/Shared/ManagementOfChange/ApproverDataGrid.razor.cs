/*
 * Shows and edits the approvers for one step of a management-of-change record in a Blazor grid,
 * and records approvals and rejections against that record. On initialisation it reads the
 * configured default approvers and looks up their user details. It then keeps only the approving
 * authorities whose designation fits the record's residual risk and extension count, adds their
 * delegates and removes the originator. The grid changes the ManagerApprovals collection in place,
 * so adding, removing or filling in rows changes the caller's list or the record's own copy.
 * Approval info and rejections are written back by appending approval-history entries and saving
 * the whole record through a scoped generic service, after which the grid is reloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.DefaultApprovers;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;
using Radzen;
using Radzen.Blazor;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;
using OpenAPI.UserService;
using Microsoft.AspNetCore.Components.Rendering;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications;
using Message = NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages.Message;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;
using User = UserODataService.Brinotro.Service.User.Domain.Users.User;
using UserStatus = UserODataService.Brinotro.Service.User.Domain.Users.UserStatus;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange;

public partial class ApproverDataGrid
{
    /// <summary>
    /// The record being approved. Its current step, creator, risk evaluation, extensions and
    /// history lists are read and changed here, and the whole object is saved on every approval or
    /// rejection.
    /// </summary>
    [Parameter]
    public ManagementOfChangeRecord Item { get; set; }
    
    /// <summary>
    /// Rows shown in the grid. The component changes this collection in place with Clear, Add and
    /// Remove, so the caller sees every edit. During initialisation it may be replaced by a default
    /// list or by the record's own copy.
    /// </summary>
    [Parameter]
    public ICollection<ManagerApproval> ManagerApprovals { get; set; }

    /// <summary>
    /// The extension being approved, if any. When set, it receives extension approval histories,
    /// and its ExtensionNo picks the entry in Item.Extensions whose duration sets the new expiry.
    /// The reject dialog is also told whether one is present.
    /// </summary>
    [Parameter]
    public Extension Extension { get; set; }

    /// <summary>
    /// Read-only mode. It blocks the approver picker, the edit dropdown and the edit-step
    /// checkboxes. At the approval steps it is also the condition under which the checkbox column
    /// is drawn.
    /// </summary>
    [Parameter]
    public bool Disabled { get; set; }

    /// <summary>
    /// When true, the picker offers line managers instead of approving authorities, and the
    /// supplied rows are kept even when they are empty.
    /// </summary>
    [Parameter]
    public bool DisplayLineManager { get; set; }

    /// <summary>
    /// Stage number used by the history and default-copy logic: 2 is Endorsement, 3 is
    /// Authorisation, and 4 is Extension or CloseOut.
    /// </summary>
    [Parameter]
    public int CurrentStep { get; set; }

    /// <summary>
    /// The approval step this grid belongs to. Approval info can be filled in only while the
    /// record's current step equals it.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public ManagementOfChangeCurrentStep ApprovalStep { get; set; }

    /// <summary>
    /// Shows the reject button for an already approved record, together with the permission flag.
    /// It is set to false once a rejection is saved.
    /// </summary>
    [Parameter]
    public bool IsApprovedRecord { get; set; }
    
    /// <summary>
    /// In preview, the supplied rows are kept as they are rather than replaced by the default
    /// approving authorities.
    /// </summary>
    [Parameter]
    public bool IsPreview { get; set; }

    /// <summary>
    /// Used for the administration permission check and to look up a person's full name for the
    /// rejection e-mail.
    /// </summary>
    [Inject]
    private IUserService UserService { get; set; }

    /// <summary>
    /// Looks up a person's department and the delegations for that person; delegated approvers are
    /// built from these.
    /// </summary>
    [Inject]
    private IUserServiceClient UserServiceClient { get; set; }

    /// <summary>
    /// Supplies the signed-in user. Its e-mail is compared with approver e-mails to decide which
    /// rows the user may act on.
    /// </summary>
    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; }

    /// <summary>
    /// Each data access creates its own scope from this provider and disposes it when the call
    /// ends.
    /// </summary>
    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; }

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject]
    private DialogService DialogService { get; set; }

    [Inject]
    private ConfirmService ConfirmService { get; set; }

    [Inject]
    private INotificationService NotificationService { get; set; }

    /// <summary>
    /// Provides the base of the link placed in the rejection e-mail.
    /// </summary>
    [Inject]
    private IOptions<EmailConfigurations> EmailConfigurations { get; set; }

    /// <summary>
    /// Grid instance captured while rendering. It is set only after the first render, so only event
    /// handlers use it; initialisation does not.
    /// </summary>
    private RadzenDataGrid<ManagerApproval> approversGrid;

    /// <summary>
    /// Row being inserted but not yet created. It is cleared on create, update, cancel, delete,
    /// sort, page and filter.
    /// </summary>
    private ManagerApproval itemToInsert;

    /// <summary>
    /// Row currently in edit mode, cleared in the same cases as itemToInsert.
    /// </summary>
    private ManagerApproval itemToUpdate;

    /// <summary>
    /// JSON snapshot of a row taken when editing starts; CancelEdit uses it to restore the
    /// approver.
    /// </summary>
    private string itemBeforeString;

    /// <summary>
    /// Rows ticked in the grid; null means nothing is selected. The toolbar and the approval button
    /// test it with a null-safe Any.
    /// </summary>
    private IList<ManagerApproval> selectedItems;

    /// <summary>
    /// Choices for both approver dropdowns. Initialisation sets it from line managers or approving
    /// authorities, minus the originator, and LoadApproversAsync replaces it.
    /// </summary>
    private ICollection<Approver> approverOptionList;

    /// <summary>
    /// Current value of the multi-select picker. Each change is merged into ManagerApprovals by
    /// ProcessSelectedApproverList.
    /// </summary>
    private ICollection<Approver> selectedApproverList;

    /// <summary>
    /// Line managers from the default approver record, in its order, with trimmed fields.
    /// </summary>
    private readonly List<Approver> lineManagers = new();

    /// <summary>
    /// Approving authorities after risk filtering, followed by their delegates. The filter step
    /// reassigns it.
    /// </summary>
    private List<Approver> approvingAuthorities = new();

    /// <summary>
    /// Item count handed to the virtualised dropdowns. LoadApproversAsync sets it to the number of
    /// users returned.
    /// </summary>
    private int approversCount;

    /// <summary>
    /// Configured default approver lists. Only the first entry returned by the service is used.
    /// </summary>
    private DefaultApprover defaultApprover;

    /// <summary>
    /// Computed once at initialisation. Together with IsApprovedRecord it decides whether the
    /// reject button is drawn.
    /// </summary>
    private bool isAllowRejectApprovedRecord = false;

    private const string LDManager = "LD Manager";

    /// <summary>
    /// Designation names that FilterApproverByRiskLevel compares, ignoring case, with
    /// Approver.Designation.
    /// </summary>
    private const string OffshoreInstallationManager = "Offshore Installation Manager";

    private const string OperationsManager = "Manager, Operation";

    private const string GMProduction = "General Manager, Production Operations";

    private const string SGMTechnical = "Senior General Manager Technical";

    /// <summary>
    /// Draws up to three parts in order: a toolbar with the approver picker and the approval
    /// button, a reject bar for approved records, and the approvals grid with its optional checkbox
    /// column.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // The toolbar is skipped only when the grid is disabled and the user either cannot fill in
        // approval info or has nothing selected. Otherwise it is drawn, even if it ends up empty.
        if (!(Disabled && (IsDisableApprovalDetail() || !(selectedItems?.Any() ?? false))))
        {
            __builder.OpenComponent<AntDesign.Space>(0);
            __builder.AddComponentParameter(1, "Class", "mb-2");
            __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The multi-select picker appears only for the originator or the two fixed
                // administrator addresses. It also requires the grid to be enabled and the record
                // to be at Endorsement, Authorisation, Extension or CloseOut.
                if (AllowToEdit())
                {
                    __builder2.OpenComponent<AntDesign.SpaceItem>(3);
                    __builder2.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Radzen.Blazor.RadzenDropDown<ICollection<Approver>>>(5);
                        // The change handler rebuilds the grid rows from the picker's current
                        // value.
                        __builder3.AddComponentParameter(6, "Change", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<object>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<object>(this, new System.Func<System.Threading.Tasks.Task>(OnApproverSelectionChanged))));
                        __builder3.AddComponentParameter(7, "AllowFiltering", true);
                        __builder3.AddComponentParameter(8, "AllowVirtualization", true);
                        __builder3.AddComponentParameter(9, "Count", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(approversCount));
                        __builder3.AddComponentParameter(10, "TextProperty", "Name");
                        __builder3.AddComponentParameter(11, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.IEnumerable>(this.approverOptionList));
                        __builder3.AddComponentParameter(12, "Placeholder", "Select users...");
                        __builder3.AddComponentParameter(13, "Multiple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                        __builder3.AddComponentParameter(14, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ICollection<Approver>>(selectedApproverList));
                        __builder3.AddComponentParameter(15, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ICollection<Approver>>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<ICollection<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => selectedApproverList = __value, selectedApproverList))));
                        __builder3.AddComponentParameter(16, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Collections.Generic.ICollection<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>>>( (System.Linq.Expressions.Expression<System.Func<ICollection<Approver>>>)(() => this.selectedApproverList)));
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }

                // The approval button needs three things: the record at this grid's ApprovalStep,
                // the user listed as an approver, and at least one selected row.
                if (!IsDisableApprovalDetail() && (selectedItems?.Any() ?? false))
                {
                    __builder2.OpenComponent<AntDesign.SpaceItem>(17);
                    __builder2.AddAttribute(18, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        __builder3.OpenComponent<Radzen.Blazor.RadzenButton>(19);
                        __builder3.AddComponentParameter(20, "ButtonStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.ButtonStyle>(Radzen.ButtonStyle.Secondary));
                        __builder3.AddComponentParameter(21, "Icon", "face");
                        __builder3.AddComponentParameter(22, "Text", "Fill Approval Info");
                        __builder3.AddComponentParameter(23, "Click", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(ApprovalFillUpInfoDialogAsync))));
                        
                        __builder3.CloseComponent();
                    }
                    ));
                    __builder2.CloseComponent();
                }
            }
            ));
            __builder.CloseComponent();
        }

        // Both conditions are needed: the caller says the record is approved, and initialisation
        // found the user allowed to reject.
        if (IsApprovedRecord && isAllowRejectApprovedRecord)
        {
            __builder.OpenComponent<AntDesign.Space>(24);
            __builder.AddComponentParameter(25, "Class", "mb-2");
            __builder.AddAttribute(26, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<AntDesign.SpaceItem>(27);
                __builder2.AddAttribute(28, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Radzen.Blazor.RadzenButton>(29);
                    __builder3.AddComponentParameter(30, "ButtonStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.ButtonStyle>(Radzen.ButtonStyle.Primary));
                    __builder3.AddComponentParameter(31, "Icon", "highlight_off");
                    __builder3.AddComponentParameter(32, "Text", "Reject Approved Record");
                    __builder3.AddComponentParameter(33, "Click", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(OnRejectClickedAsync))));
                    
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        // Single-row edit mode over ManagerApprovals with multiple selection. Rows are selected
        // only through the checkboxes, because row clicks do not select.
        __builder.OpenComponent<Radzen.Blazor.RadzenDataGrid<ManagerApproval>>(34);
        __builder.AddComponentParameter(35, "AllowAlternatingRows", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
        __builder.AddComponentParameter(36, "EditMode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.DataGridEditMode>(Radzen.DataGridEditMode.Single));
        __builder.AddComponentParameter(37, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>(ManagerApprovals));
        // Saving an edited row only clears the edit markers and reloads, because the row object is
        // already in the collection.
        __builder.AddComponentParameter(38, "RowUpdate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ManagerApproval>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>(this, new System.Action<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>(OnUpdateRow))));
        __builder.AddComponentParameter(39, "RowCreate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ManagerApproval>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>(this, new System.Func<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval, System.Threading.Tasks.Task>(OnCreateRow))));
        // Sorting, paging and filtering drop any pending insert or edit markers.
        __builder.AddComponentParameter(40, "Sort", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Radzen.DataGridColumnSortEventArgs<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.DataGridColumnSortEventArgs<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>(this, ((System.Action)(Reset)))));
        __builder.AddComponentParameter(41, "Page", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Radzen.PagerEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Radzen.PagerEventArgs>(this, ((System.Action)(Reset)))));
        __builder.AddComponentParameter(42, "Filter", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Radzen.DataGridColumnFilterEventArgs<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.DataGridColumnFilterEventArgs<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>(this, ((System.Action)(Reset)))));
        __builder.AddComponentParameter(43, "SelectionMode", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.DataGridSelectionMode>(Radzen.DataGridSelectionMode.Multiple));
        __builder.AddComponentParameter(44, "AllowRowSelectOnRowClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
        __builder.AddComponentParameter(45, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<IList<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>(selectedItems));
        __builder.AddComponentParameter(46, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<IList<ManagerApproval>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IList<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => selectedItems = __value, selectedItems))));
        __builder.AddAttribute(47, "EmptyTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<AntDesign.Empty>(48);
            __builder2.AddComponentParameter(49, "Simple", true);
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(50, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            // The checkbox column exists only while Disabled is true and the record is at one of
            // the four approval steps.
            if (!IsDisableCheckBox())
            {
                __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(51);
                __builder2.AddComponentParameter(52, "Width", "60px");
                __builder2.AddComponentParameter(53, "Sortable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.AddComponentParameter(54, "Filterable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.AddAttribute(55, "HeaderTemplate", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Radzen.Blazor.RadzenCheckBox<bool>>(56);
                    __builder3.AddComponentParameter(57, "TriState", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                    // The header box shows as ticked as soon as any row is selected, not only when
                    // all rows are.
                    __builder3.AddComponentParameter(58, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>((ManagerApprovals.Any(i => selectedItems != null && selectedItems.Contains(i)))));
                    __builder3.AddComponentParameter(59, "Change", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ((args) => 
                                {
                                    // Ticking selects only the signed-in user's own rows;
                                    // unticking clears the selection to null.
                                    selectedItems = args ? SelectAllItem() : null;
                                }))));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.AddAttribute(60, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((data) => (__builder3) => {
                    __builder3.OpenComponent<Radzen.Blazor.RadzenCheckBox<bool>>(61);
                    __builder3.AddComponentParameter(62, "TriState", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                    __builder3.AddComponentParameter(63, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>((selectedItems != null && selectedItems.Contains(data))));
                    __builder3.AddComponentParameter(64, "Change", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, ((args) => 
                                {
                                    // The row box does not set selectedItems itself. It asks the
                                    // grid to select the row, passing true so the grid raises its
                                    // selection event and the Value binding updates selectedItems.
                                    approversGrid.SelectRow(data, true);
                                }))));
                    // Visibility is decided per row by ValidateIsCheckboxVisible, so at the
                    // approval steps users see boxes only on their own rows.
                    __builder3.AddComponentParameter(65, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>((ValidateIsCheckboxVisible(data))));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(66);
            __builder2.AddComponentParameter(67, "Property", "Approver.Name");
            __builder2.AddComponentParameter(68, "Title", "Approver Name");
            __builder2.AddComponentParameter(69, "Width", "200px");
            __builder2.AddAttribute(70, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.AddContent(71, item.Approver.Name);
            }
            ));
            // The edit template binds the row's Approver to a dropdown over the same option list
            // as the picker. It is disabled whenever the grid is.
            __builder2.AddAttribute(72, "EditTemplate", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.OpenComponent<Radzen.Blazor.RadzenDropDown<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>(73);
                __builder3.AddComponentParameter(74, "AllowFiltering", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                __builder3.AddComponentParameter(75, "AllowVirtualization", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                __builder3.AddComponentParameter(76, "Count", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(approversCount));
                __builder3.AddComponentParameter(77, "TextProperty", "Name");
                __builder3.AddComponentParameter(78, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.IEnumerable>(this.approverOptionList));
                __builder3.AddComponentParameter(79, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(this.Disabled));
                __builder3.AddComponentParameter(80, "Placeholder", "Select user...");
                __builder3.AddComponentParameter(81, "Multiple", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
                __builder3.AddComponentParameter(82, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>(item.Approver));
                __builder3.AddComponentParameter(83, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => item.Approver = __value, item.Approver))));
                __builder3.AddComponentParameter(84, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>>( (System.Linq.Expressions.Expression<System.Func<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.Approver>>)(() => item.Approver)));
                __builder3.CloseComponent();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(85, "\n            ");
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(86);
            __builder2.AddComponentParameter(87, "Property", "Approver.Designation");
            __builder2.AddComponentParameter(88, "Title", "Designation");
            __builder2.AddComponentParameter(89, "Width", "100px");
            __builder2.AddAttribute(90, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.OpenElement(91, "p");
                __builder3.AddAttribute(92, "style", "white-space:pre-wrap");
                __builder3.AddContent(93, item.Approver.Designation);
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(94, "\n        ");
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(95);
            __builder2.AddComponentParameter(96, "Property", "Approver.Department");
            __builder2.AddComponentParameter(97, "Title", "Department");
            __builder2.AddComponentParameter(98, "Width", "100px");
            __builder2.AddAttribute(99, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.OpenElement(100, "p");
                __builder3.AddAttribute(101, "style", "white-space:pre-wrap");
                __builder3.AddContent(102, item.Approver.Department);
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(103, " \n        ");
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(104);
            __builder2.AddComponentParameter(105, "Property", "Approver.Comment");
            __builder2.AddComponentParameter(106, "Title", "Comment");
            __builder2.AddComponentParameter(107, "Width", "200px");
            __builder2.AddAttribute(108, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.OpenElement(109, "p");
                __builder3.AddAttribute(110, "style", "white-space:pre-wrap");
                __builder3.AddContent(111, item.Approver.Comment);
                __builder3.CloseElement();
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(112, "\n        ");
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(113);
            // A null status shows as empty text.
            __builder2.AddComponentParameter(114, "Property", "Approver.ApprovalStatus");
            __builder2.AddComponentParameter(115, "Title", "Status");
            __builder2.AddComponentParameter(116, "Width", "100px");
            __builder2.AddAttribute(117, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                __builder3.AddContent(118, item.Approver.ApprovalStatus?.ToString());
            }
            ));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(119, "\n        ");
            __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<ManagerApproval>>(120);
            __builder2.AddComponentParameter(121, "Property", "Date");
            __builder2.AddComponentParameter(122, "Title", "Approval Date");
            __builder2.AddComponentParameter(123, "Width", "100px");
            __builder2.AddAttribute(124, "Template", (Microsoft.AspNetCore.Components.RenderFragment<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)((item) => (__builder3) => {
                // Shown with the current culture's short date pattern.
                __builder3.AddContent(125, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.Approver.DateUI));
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        // Stores the grid instance once rendered, so handlers can call Reload, SelectRow, EditRow
        // and the other grid methods.
        __builder.AddComponentReferenceCapture(126, (__value) => {
            approversGrid = (Radzen.Blazor.RadzenDataGrid<ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges.ManagerApproval>)__value;
        }
        );
        __builder.CloseComponent();
    }

    /// <summary>
    /// Clears the pending insert and edit markers. It is wired to sort, page and filter so that a
    /// stale row is not treated as still being edited.
    /// </summary>
    private void Reset()
    {
        itemToInsert = null;
        itemToUpdate = null;
    }

    /// <summary>
    /// Change handler of the picker; all of the work is done in ProcessSelectedApproverList.
    /// </summary>
    private async Task OnApproverSelectionChanged()
    {
        await ProcessSelectedApproverList();
    }

    /// <summary>
    /// Merges the picker value into ManagerApprovals, matching by e-mail without regard to case.
    /// Rows for still-selected e-mails are kept with their status and comment, rows for deselected
    /// e-mails are dropped, and new e-mails are appended. Example: rows A (approved) and C with
    /// picker A and B give A (still approved), then a new empty row for B.
    /// </summary>
    private async Task ProcessSelectedApproverList()
    {
        // Entries without an e-mail are ignored, since the e-mail is the matching key.
        var newApprovals = selectedApproverList
            .Where(approver => !string.IsNullOrEmpty(approver?.Email))
            .Select(approver => new ManagerApproval { Approver = approver })
            .ToList();

        var newEmails = new HashSet<string>(newApprovals.Select(a => a.Approver.Email), StringComparer.OrdinalIgnoreCase);

        var keptApprovals = ManagerApprovals
            .Where(approval => approval?.Approver?.Email != null && newEmails.Contains(approval.Approver.Email))
            .ToList();

        var keptEmails = new HashSet<string>(keptApprovals.Select(a => a.Approver.Email), StringComparer.OrdinalIgnoreCase);

        var addedApprovals = newApprovals
            .Where(approval => !keptEmails.Contains(approval.Approver.Email))
            .ToList();

        // The collection is emptied and refilled rather than replaced, so the caller's reference,
        // or the record's copy made at initialisation, sees the change.
        ManagerApprovals.Clear();
        foreach (var approval in keptApprovals.Concat(addedApprovals))
        {
            ManagerApprovals.Add(approval);
        }

        // Reload makes the grid pick up the refilled collection before the component re-renders.
        await approversGrid.Reload();
        StateHasChanged();
    }

    /// <summary>
    /// Builds the starting approver list once. It works out reject permission, reads the default
    /// approver record and resolves both e-mail lists to users. It then filters authorities by
    /// risk, adds their delegates, picks the options and default rows, removes the originator, and
    /// at steps 3 and 4 stores the result in the record. Without a default approver record, none of
    /// this runs: the option list stays null and the rows stay as supplied.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        isAllowRejectApprovedRecord = await AllowToRejectApprovedRecordAsync();

        // One scope serves the default-approver and user lookups and is disposed when
        // initialisation ends.
        using var serviceScope = ServiceProvider.CreateScope();
        defaultApprover = await GetDefaultApproverService(serviceScope).Get().FirstOrDefaultAsync();

        if (defaultApprover != null)
        {
            var lineManagerArray = defaultApprover.LineManagers.ToArray();
            var approvingAuthorityArray = defaultApprover.ApprovingAuthorities.ToArray();

            // One query fetches every user named in either list; e-mails match the lists exactly
            // as stored, before any trimming. The OData client refuses Contains over an empty list,
            // so the two are asked as one, and no query runs when both are empty.
            var namedEmails = approvingAuthorityArray.Concat(lineManagerArray).ToArray();
            var userList = namedEmails.Length == 0 ? Array.Empty<User>() : await GetGenericService(serviceScope).Get()
                .Where(x => namedEmails.Contains(x.Email))
                .ToCollectionAsync(false);

            // DistinctBy keeps the first user per e-mail, so ToDictionary cannot fail on a
            // duplicate key. Lookups are case-sensitive on the stored e-mail.
            var users = userList.DistinctBy(x => x.Email).ToDictionary(x => x.Email);

            foreach (var email in defaultApprover.ApprovingAuthorities)
            {
                // A null e-mail in the list is looked up as an empty string, which avoids a null
                // key. Entries with no matching user are skipped.
                if (users.TryGetValue(email ?? string.Empty, out var user))
                {
                    approvingAuthorities.Add(new Approver
                    {
                        Email = user.Email.Trim(),
                        Name = user.Name.Trim(),
                        Department = user.Department?.Trim(),
                        Designation = user.Position?.Trim(),
                    });
                }
            }

            // Keeps only authorities whose designation matches the one required for this record's
            // risk level and extension count.
            approvingAuthorities = FilterApproverByRiskLevel(approvingAuthorities);
            // The delegation lookup uses only the e-mails that survived the filter.
            approvingAuthorityArray = approvingAuthorities.Select(x => x.Email).ToArray();

            var delegationTask = Task.FromResult<ICollection<Approver>>(Array.Empty<Approver>());
            // If no authority is left, no delegation lookup is made and nothing is appended.
            if (approvingAuthorityArray.Count() > 0)
            {
                delegationTask = GetDelegationPersonInChargeAsync(approvingAuthorityArray);
            }

            // Delegates are appended after the filter, so they are not checked against the
            // required designation.
            approvingAuthorities.AddRange(await delegationTask);

            foreach (var email in defaultApprover.LineManagers)
            {
                if (users.TryGetValue(email ?? string.Empty, out var user))
                {
                    lineManagers.Add(new Approver
                    {
                        Email = user.Email.Trim(),
                        Name = user.Name.Trim(),
                        Department = user.Department?.Trim(),
                        Designation = user.Position?.Trim(),
                    });
                }
            }

            // Options come from line managers when DisplayLineManager is set, otherwise from the
            // filtered authorities plus their delegates.
            approverOptionList = DisplayLineManager ? lineManagers : approvingAuthorities;

            // Supplied rows win when previewing, when rows already exist, or in line-manager mode.
            // Only an empty list in authority mode is filled with one row per default authority.
            ManagerApprovals = IsPreview || ManagerApprovals.Count != 0 || DisplayLineManager
                ? ManagerApprovals
                : approvingAuthorities.Select(x => new ManagerApproval { Approver = x }).ToList();

            // Removes the first row whose e-mail exactly equals the creator's. The collection
            // passed in is changed in place.
            ManagerApprovals = CheckAndRemoveOriginatorFromApprovers(ManagerApprovals, Item.CreatedBy);
            // The options also drop the creator, compared case-sensitively, and become a new list.
            approverOptionList = approverOptionList.Where(x => !x.Email.Equals(Item.CreatedBy)).ToList();

            // At Authorisation (step 3), Extension or CloseOut (step 4) the computed list is
            // copied into the matching part of the record so that saving keeps the defaults. The
            // grid then works on that copy, so later edits to ManagerApprovals are saved with it.
            if (CurrentStep == 3 && Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Authorisation)
            {
                Item.AuthorisationAndApproval.ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList());
                ManagerApprovals = Item.AuthorisationAndApproval.ManagerApprovals;
            }
            else if (CurrentStep == 4 && Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Extension)
            {
                Extension.ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList());
                ManagerApprovals = Extension.ManagerApprovals;
            }
            else if (CurrentStep == 4 && Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOut)
            {
                Item.CloseOut.ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList());
                ManagerApprovals = Item.CloseOut.ManagerApprovals;
            }
        }
    }

    /// <summary>
    /// Chooses one required designation from the residual risk level and the number of extensions,
    /// then returns only approvers with that designation, ignoring case. Low risk runs Offshore
    /// Installation Manager, Manager Operation, General Manager Production, then Senior General
    /// Manager Technical from three extensions on. Medium starts one step higher and High two; any
    /// other level requires Senior General Manager Technical. Example: Medium with one extension
    /// requires General Manager Production.
    /// </summary>
    private List<Approver> FilterApproverByRiskLevel(ICollection<Approver> approvers)
    {
        string position = string.Empty;

        if (Item.RiskEvaluation.ResidualRiskRiskLevel == RiskLevels.Low)
        {
            if (Item.Extensions.Count == 0)
            {
                position = OffshoreInstallationManager;
            }
            else if (Item.Extensions.Count == 1)
            {
                position = OperationsManager;
            }
            else if (Item.Extensions.Count == 2)
            {
                position = GMProduction;
            }
            else
            {
                position = SGMTechnical;
            }
        }
        else if (Item.RiskEvaluation.ResidualRiskRiskLevel == RiskLevels.Medium)
        {
            if (Item.Extensions.Count == 0)
            {
                position = OperationsManager;
            }
            else if (Item.Extensions.Count == 1)
            {
                position = GMProduction;
            }
            else
            {
                position = SGMTechnical;
            }
        }
        else if (Item.RiskEvaluation.ResidualRiskRiskLevel == RiskLevels.High)
        {
            if (Item.Extensions.Count == 0)
            {
                position = GMProduction;
            }
            else
            {
                position = SGMTechnical;
            }
        }
        else
        {
            position = SGMTechnical;
        }

        // An approver with no designation never matches, so it is left out.
        return approvers.Where(x => string.Equals(x.Designation, position, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>
    /// Drops the originator's row, if present, from the given collection and returns that same
    /// collection. Only the first exact e-mail match is removed.
    /// </summary>
    private ICollection<ManagerApproval> CheckAndRemoveOriginatorFromApprovers(ICollection<ManagerApproval> managerApprovals, string originatorEmail)
    {
        var originatorApproval = managerApprovals.Where(x => x.Approver.Email == originatorEmail).FirstOrDefault();
        if (originatorApproval != null)
        {
            managerApprovals.Remove(originatorApproval);
        }

        return managerApprovals;
    }

    /// <summary>
    /// True unless the grid is disabled and the record is at one of the four approval steps. The
    /// checkbox column is drawn only when this is false.
    /// </summary>
    private bool IsDisableCheckBox()
    {
        return !Disabled
            || Item.ManagementOfChangeCurrentStep != ManagementOfChangeCurrentStep.EndorsementApproval
            && Item.ManagementOfChangeCurrentStep != ManagementOfChangeCurrentStep.AuthorisationApproval
            && Item.ManagementOfChangeCurrentStep != ManagementOfChangeCurrentStep.ExtensionApproval
            && Item.ManagementOfChangeCurrentStep != ManagementOfChangeCurrentStep.CloseOutApproval;
    }

    /// <summary>
    /// True when the record is not at this grid's ApprovalStep, or when no row carries the
    /// signed-in user's e-mail (compared exactly). Either case hides the approval button.
    /// </summary>
    private bool IsDisableApprovalDetail()
    {
        return Item.ManagementOfChangeCurrentStep != ApprovalStep
            || !ManagerApprovals.Any(x => x.Approver.Email == GlobalDataSource.User.Email);
    }

    /// <summary>
    /// The originator (matched ignoring case) or either of two fixed administrator addresses may
    /// edit. This holds only while the grid is enabled and the record is at Endorsement,
    /// Authorisation, Extension or CloseOut.
    /// </summary>
    private bool AllowToEdit()
    {
        var isOriginator = GlobalDataSource.User.Email.Equals(Item.CreatedBy, StringComparison.OrdinalIgnoreCase);
        var isFirstAdministrator = GlobalDataSource.User.Email.Equals("approver.admin1@company.example", StringComparison.OrdinalIgnoreCase);
        var isSecondAdministrator = GlobalDataSource.User.Email.Equals("approver.admin2@company.example", StringComparison.OrdinalIgnoreCase);

        return !Disabled
            && (isOriginator || isFirstAdministrator || isSecondAdministrator)
            && (Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Endorsement
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Authorisation
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Extension
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOut);
    }

    /// <summary>
    /// Allowed for users with read and write Administration permission or either fixed
    /// administrator address, but never once the record is closed out. The permission call is
    /// awaited even when the e-mail check alone would allow rejection.
    /// </summary>
    private async Task<bool> AllowToRejectApprovedRecordAsync()
    {
        bool isRecordClosedOut = Item.ManagementOfChangeStatus == ManagementOfChangeStatus.ClosedOut;
        bool hasAdministrationPermission = await UserService.CheckHasPermissionAsync(null, new Permission { Name = "Administration", HasReadPermissoin = true, HasWritePermission = true });
        bool isFirstAdministrator = GlobalDataSource.User.Email.Equals("approver.admin1@company.example", StringComparison.OrdinalIgnoreCase);
        bool isSecondAdministrator = GlobalDataSource.User.Email.Equals("approver.admin2@company.example", StringComparison.OrdinalIgnoreCase);

        return !isRecordClosedOut && (hasAdministrationPermission || isFirstAdministrator || isSecondAdministrator);
    }

    /// <summary>
    /// Rejects an approved record. A dialog asks for confirmation, remark and target, then a second
    /// confirmation follows. The record then moves to the chosen step and status, the creator gets
    /// an in-app message and an e-mail, the user's row is marked rejected, a history entry is
    /// added, and the record is saved. Any failure inside the save block is reported through the
    /// notification service.
    /// </summary>
    private async Task OnRejectClickedAsync()
    {
        string rejectRemark = "";
        int rejectOption = 0;
        // The acting user's own approver entry. It gets the rejected status and remark only after
        // both confirmations.
        var approver = new Approver
        {
            DateUI = DateTime.Now,
            Name = GlobalDataSource.User.Name,
            Email = GlobalDataSource.User.Email,
            Department = GlobalDataSource.User.Department,
            Designation = GlobalDataSource.User.Position,
        };

        string confirmationText = "Are you sure to proceed?";
        var dialogResult = await DialogService.OpenAsync<RejectApprovedRecordConfirmationDialog>(
            "Reject Approved Record",
            new Dictionary<string, object>
            {
                { "ConfirmationText", confirmationText },
                { "IsExtension", Extension != null },
            },
            new Radzen.DialogOptions
            {
                Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                Resizable = true,
                Draggable = true,
                ShowClose = false,
            });

        bool response;
        // The dialog may return a tuple (confirmed, remark, option) or a plain bool. Anything
        // else, including closing it, counts as not confirmed and leaves the remark empty and the
        // option 0.
        if (dialogResult is ValueTuple<bool, string, int> rejectResult)
        {
            response = rejectResult.Item1;
            rejectRemark = rejectResult.Item2;
            rejectOption = rejectResult.Item3;
        }
        else
        {
            response = dialogResult is bool confirmed && confirmed;
        }

        if (!response)
        {
            return;
        }

        // Worked out before the second confirmation but applied only after it.
        var nextStageAndStatus = GetNextStageAndStatus(Item, rejectOption);
        // When the record has a manual number, that number appears in the message, the e-mail and
        // the search link.
        string recordNo = Item.HasManualRecordNumber ? Item.ManualRecordNumber : Item.RecordNumber;

        var confirmResult = await ConfirmService.Show("Are you sure want to reject record no #" + recordNo + " ?", "Approved Management of Change - Rejected", (ConfirmButtons)11, (ConfirmIcon)5);
        if (response && confirmResult == ConfirmResult.Yes)
        {
            approver.ApprovalStatus = ApprovalStatus.Rejected;
            approver.Comment = rejectRemark;
            // Step and status are set on the in-memory record here, before the save below persists
            // them.
            Item.ManagementOfChangeStatus = nextStageAndStatus.Status;
            Item.ManagementOfChangeCurrentStep = nextStageAndStatus.Step;

            try
            {
                // One scope serves the message insert and the record save.
                using var serviceScope = ServiceProvider.CreateScope();

                GetGenericNotificationService(serviceScope).InsertAsync(new Message
                {
                    Subject = recordNo,
                    Content = "Your management of change has been rejected!",
                    Users = new Collection<string> { Item.CreatedBy },
                });

                var sendEmailRequest = new SendEmailRequest
                {
                    EmailTemplate = "MOCEmailTemplate",
                    Sender = "test@gmail.com",
                    Receipient = Item.CreatedBy,
                    Subject = "Management Of Change Form " + recordNo + " Rejected",
                };
                var parameters = new Dictionary<string, string>();
                // An empty name is used if the person lookup fails, since GetFullNameAsync reports
                // the error and returns an empty string.
                parameters["UserName"] = await GetFullNameAsync(Item.CreatedBy);
                parameters["Title"] = "Management Of Change Form Rejected";
                parameters["Message"] = "Please be informed that your management of change form " + recordNo + " which have already been rejected. <br/> Please have a look on it.";
                // The link opens the management-of-change page with a search for this record
                // number.
                parameters["RedirectionLink"] = EmailConfigurations.Value.EmailRedirectionLink + "Operation/ManagementOfChange?search=" + recordNo;
                sendEmailRequest.RequestParameterDictionary = parameters;

                await NotificationService.SendEmailAsync(sendEmailRequest);

                // If a row matches the user's e-mail (ignoring case), that row is updated, so the
                // user does not appear twice; otherwise the user's entry is appended as a new row.
                var existingApproval = ManagerApprovals.FirstOrDefault(a => a.Approver.Email.Equals(approver.Email, StringComparison.OrdinalIgnoreCase));
                if (existingApproval != null)
                {
                    existingApproval.Approver.ApprovalStatus = ApprovalStatus.Rejected;
                    existingApproval.Approver.Comment = rejectRemark;
                    existingApproval.Approver.DateUI = approver.DateUI;
                }
                else
                {
                    ManagerApprovals.Add(new ManagerApproval { Approver = approver });
                }

                // The history entry snapshots the rows after the rejection has been applied to
                // them.
                PopulateApprovedRejectApprovalHistory(Item);
                await GetGenericMOCService(serviceScope).UpdateAsync(Item, Item.Id);
                await approversGrid.Reload();
                // Hides the reject button for this instance once the rejection is saved.
                IsApprovedRecord = false;
                StateHasChanged();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }
    }

    /// <summary>
    /// Reject option 0 sends the record back to Endorsement as in progress. Any other option sends
    /// it to Extension with status Extended.
    /// </summary>
    private (ManagementOfChangeCurrentStep Step, ManagementOfChangeStatus Status) GetNextStageAndStatus(ManagementOfChangeRecord item, int rejectOption)
    {
        if (rejectOption == 0)
        {
            return (ManagementOfChangeCurrentStep.Endorsement, ManagementOfChangeStatus.InProgress);
        }

        return (ManagementOfChangeCurrentStep.Extension, ManagementOfChangeStatus.Extended);
    }

    /// <summary>
    /// Resolved from the caller's scope, so it must be used before that scope is disposed.
    /// </summary>
    private IGenericService<Message> GetGenericNotificationService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<Message, INotificationUnitOfWork>>();
    }

    /// <summary>
    /// Starts editing a row after saving a JSON copy of it, so CancelEdit can restore the approver
    /// if the edit is abandoned.
    /// </summary>
    private async Task EditRow(ManagerApproval item)
    {
        itemToUpdate = item;
        itemBeforeString = JsonSerializer.Serialize(item);
        await approversGrid.EditRow(item);
    }

    /// <summary>
    /// Row-update handler. The edited object is already in ManagerApprovals, so only the markers
    /// are cleared and the grid reloaded.
    /// </summary>
    private async void OnUpdateRow(ManagerApproval item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        itemToUpdate = null;
        await approversGrid.Reload();
    }

    /// <summary>
    /// Commits the grid's edit, which raises RowUpdate and so runs OnUpdateRow.
    /// </summary>
    private async Task SaveRow(ManagerApproval item)
    {
        await approversGrid.UpdateRow(item);
    }

    /// <summary>
    /// Leaves edit mode and clears the markers. When a snapshot exists, it copies the saved
    /// approver back onto the row before the grid cancels the edit.
    /// </summary>
    private void CancelEdit(ManagerApproval item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        itemToUpdate = null;

        if (itemBeforeString != null)
        {
            // The restored approver is a new object read from JSON, not the one the row held
            // before editing.
            var itemBefore = JsonSerializer.Deserialize<ManagerApproval>(itemBeforeString);
            if (itemBefore != null)
            {
                UpdateItem(item, itemBefore);
            }
        }

        itemBeforeString = null;
        approversGrid.CancelEditRow(item);
    }

    /// <summary>
    /// Only Approver is copied back; it is the only property restored.
    /// </summary>
    private void UpdateItem(ManagerApproval target, ManagerApproval source)
    {
        target.Approver = source.Approver;
    }

    /// <summary>
    /// Removes a row from the collection when present. A row not in it is a pending insert, so its
    /// edit is cancelled instead. The grid reloads either way.
    /// </summary>
    private async Task DeleteRow(ManagerApproval item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        if (item == itemToUpdate)
        {
            itemToUpdate = null;
        }

        if (ManagerApprovals.Contains(item))
        {
            ManagerApprovals.Remove(item);
            await approversGrid.Reload();
        }
        else
        {
            approversGrid.CancelEditRow(item);
            await approversGrid.Reload();
        }
    }

    /// <summary>
    /// Deletes several rows after a yes/no confirmation, treating each like the single-row version,
    /// then clears the selection. Declining changes nothing.
    /// </summary>
    private async Task DeleteRow(IList<ManagerApproval> items)
    {
        if (await ConfirmService.Show("Are you sure?", "Delete selected items.", (ConfirmButtons)11, (ConfirmIcon)5) == ConfirmResult.Yes)
        {
            foreach (var item in items)
            {
                if (ManagerApprovals.Contains(item))
                {
                    ManagerApprovals.Remove(item);
                }
                else
                {
                    approversGrid.CancelEditRow(item);
                }
            }

            selectedItems = null;
            await approversGrid.Reload();
        }
    }

    /// <summary>
    /// Starts a new row with an empty approver. It joins the collection only when the grid raises
    /// RowCreate.
    /// </summary>
    private async Task InsertRow()
    {
        itemToInsert = new ManagerApproval { Approver = new Approver() };
        await approversGrid.InsertRow(itemToInsert);
    }

    /// <summary>
    /// Adds the newly created row to the collection, then calls CancelEdit to clear the markers and
    /// leave edit mode before reloading.
    /// </summary>
    private Task OnCreateRow(ManagerApproval item)
    {
        ManagerApprovals.Add(item);
        StateHasChanged();
        CancelEdit(item);
        return approversGrid.Reload();
    }

    /// <summary>
    /// Applies approval info from a dialog to every selected row, then either advances the record
    /// or just records history. At EndorsementApproval the step moves on only once every row is
    /// approved; at any other step one approved row is enough. Otherwise an approved-or-rejected
    /// history entry is added for CurrentStep and the record is saved. Example: three endorsers
    /// with two approved leaves the step unchanged.
    /// </summary>
    private async Task ApprovalFillUpInfoDialogAsync()
    {
        var approvalDetail = (await DialogService.OpenAsync<DialogFillApprovalDetail>(
            "MOC Approval",
            new Dictionary<string, object> { { "Item", Item }, { "Extension", Extension } },
            Constants.Constant.DialogOptions)) as Approver;

        // A null result means the dialog was cancelled, and nothing is changed.
        if (approvalDetail == null)
        {
            return;
        }

        foreach (var selectedItem in selectedItems)
        {
            selectedItem.Approver.DateUI = approvalDetail.DateUI;
            selectedItem.Approver.Comment = approvalDetail.Comment;
            selectedItem.Approver.ApprovalStatus = approvalDetail.ApprovalStatus;
            // The signature is set to the row's approver name only when the status is Approved,
            // and is cleared otherwise.
            selectedItem.Approver.Signature = approvalDetail.ApprovalStatus == ApprovalStatus.Approved ? selectedItem.Approver.Name : string.Empty;
        }

        // Clearing the selection hides the approval button until rows are selected again.
        selectedItems = null;

        if (Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.EndorsementApproval
            && ManagerApprovals.All(x => x.Approver.ApprovalStatus == ApprovalStatus.Approved))
        {
            await UpdateStepAsync(Item);
        }
        else if (Item.ManagementOfChangeCurrentStep != ManagementOfChangeCurrentStep.EndorsementApproval
            && ManagerApprovals.Any(x => x.Approver.ApprovalStatus == ApprovalStatus.Approved))
        {
            // UpdateStepAsync changes the step only at the four approval steps. At any other step
            // it saves the record without a history entry.
            await UpdateStepAsync(Item);
        }
        else
        {
            try
            {
                PopulateApprovedRejectApprovalHistory(Item);
                using var serviceScope = ServiceProvider.CreateScope();
                await GetGenericMOCService(serviceScope).UpdateAsync(Item, Item.Id);
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        // Reloads so the grid shows the new statuses, dates and comments.
        await approversGrid.Reload();
    }

    /// <summary>
    /// Rows of the signed-in user, compared exactly by e-mail; used by the header checkbox.
    /// </summary>
    private List<ManagerApproval> SelectAllItem()
    {
        return ManagerApprovals.Where(x => x.Approver.Email == GlobalDataSource.User.Email).ToList();
    }

    /// <summary>
    /// At the edit steps, a box shows on every row while the grid is enabled. At the approval steps
    /// it shows only on the signed-in user's own row. At any other step it is hidden.
    /// </summary>
    private bool ValidateIsCheckboxVisible(ManagerApproval data)
    {
        if (Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Endorsement
            || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Authorisation
            || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.Extension
            || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOut)
        {
            return !Disabled;
        }

        return (Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.EndorsementApproval
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.AuthorisationApproval
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.ExtensionApproval
                || Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOutApproval)
            && data.Approver.Email == GlobalDataSource.User.Email;
    }

    /// <summary>
    /// Adds an approved history entry for the current step, moves the record to the next step and
    /// status, and saves it. The history must be written first, because PopulateApprovalHistory
    /// picks its target from the step before it changes. Errors are reported, not thrown.
    /// </summary>
    private async Task UpdateStepAsync(ManagementOfChangeRecord item)
    {
        try
        {
            PopulateApprovalHistory(item);

            switch (item.ManagementOfChangeCurrentStep)
            {
                case ManagementOfChangeCurrentStep.EndorsementApproval:
                    // Approved endorsement moves the record on to Authorisation, still in
                    // progress.
                    item.ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.Authorisation;
                    item.ManagementOfChangeStatus = ManagementOfChangeStatus.InProgress;
                    break;
                case ManagementOfChangeCurrentStep.AuthorisationApproval:
                    item.ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.CloseOut;
                    item.ManagementOfChangeStatus = ManagementOfChangeStatus.Approved;
                    // A non-permanent change expires DurationOfChange days from now; for example,
                    // 30 gives today plus 30 days.
                    if (Item.Identification.CategoriesOfChange != CategoriesOfChange.Permanent)
                    {
                        Item.Identification.ExpiryDateUI = DateTime.Now.AddDays(Item.Identification.DurationOfChange);
                    }
                    break;
                case ManagementOfChangeCurrentStep.ExtensionApproval:
                    item.ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.CloseOut;
                    item.ManagementOfChangeStatus = ManagementOfChangeStatus.Approved;
                    // ExtensionNo counts from 1, so extension 2 reads Item.Extensions[1], and its
                    // DurationExtended days are added to now.
                    Item.Identification.ExpiryDateUI = DateTime.Now.AddDays(Item.Extensions[Extension.ExtensionNo - 1].DurationExtended);
                    break;
                case ManagementOfChangeCurrentStep.CloseOutApproval:
                    item.ManagementOfChangeCurrentStep = ManagementOfChangeCurrentStep.Completed;
                    // Closing out stamps the close-out date in UTC and marks the record completed.
                    item.CloseOut.Date = DateTime.UtcNow;
                    item.ManagementOfChangeStatus = ManagementOfChangeStatus.ClosedOut;
                    break;
            }

            // Also reached when the step matched no case; the record is then saved as it stands.
            using var serviceScope = ServiceProvider.CreateScope();
            await GetGenericMOCService(serviceScope).UpdateAsync(Item, Item.Id);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Appends an Approved history entry to the section matching the record's current approval
    /// step, holding a new list of the current rows. The list is new, but the ManagerApproval
    /// objects in it are shared with the grid. Other steps add nothing, and ExtensionApproval adds
    /// nothing when Extension is null.
    /// </summary>
    private void PopulateApprovalHistory(ManagementOfChangeRecord item)
    {
        switch (item.ManagementOfChangeCurrentStep)
        {
            case ManagementOfChangeCurrentStep.EndorsementApproval:
                item.Endorsement.ApprovalHistories.Add(new ApprovalHistory
                {
                    Date = DateTime.UtcNow,
                    ApprovalAction = ApprovalAction.Approved,
                    ActionBy = GlobalDataSource.User.Email,
                    ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                });
                break;
            case ManagementOfChangeCurrentStep.AuthorisationApproval:
                item.AuthorisationAndApproval.ApprovalHistories.Add(new ApprovalHistory
                {
                    Date = DateTime.UtcNow,
                    ApprovalAction = ApprovalAction.Approved,
                    ActionBy = GlobalDataSource.User.Email,
                    ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                });
                break;
            case ManagementOfChangeCurrentStep.ExtensionApproval:
                if (Extension != null)
                {
                    Extension.ApprovalHistories.Add(new ExtensionApprovalHistory
                    {
                        Date = DateTime.UtcNow,
                        ApprovalAction = ApprovalAction.Approved,
                        ActionBy = GlobalDataSource.User.Email,
                        ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                        ReviewDate = Extension.ReviewDate,
                        ExtensionNo = Extension.ExtensionNo,
                        DurationExtended = Extension.DurationExtended,
                    });
                }
                break;
            case ManagementOfChangeCurrentStep.CloseOutApproval:
                item.CloseOut.ApprovalHistories.Add(new CloseOutApprovalHistory
                {
                    Date = DateTime.UtcNow,
                    ApprovalAction = ApprovalAction.Approved,
                    ActionBy = GlobalDataSource.User.Email,
                    ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                    CloseOutState = item.CloseOut.CloseOutState,
                });
                break;
        }
    }

    /// <summary>
    /// Works like PopulateApprovalHistory but with action ApprovedRejected, and is keyed by
    /// CurrentStep. Step 2 targets endorsement, 3 authorisation, and 4 the extension when one is
    /// set, otherwise close-out. Any other number adds nothing.
    /// </summary>
    private void PopulateApprovedRejectApprovalHistory(ManagementOfChangeRecord item)
    {
        switch (CurrentStep)
        {
            case 2:
                item.Endorsement.ApprovalHistories.Add(new ApprovalHistory
                {
                    Date = DateTime.UtcNow,
                    ApprovalAction = ApprovalAction.ApprovedRejected,
                    ActionBy = GlobalDataSource.User.Email,
                    ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                });
                break;
            case 3:
                item.AuthorisationAndApproval.ApprovalHistories.Add(new ApprovalHistory
                {
                    Date = DateTime.UtcNow,
                    ApprovalAction = ApprovalAction.ApprovedRejected,
                    ActionBy = GlobalDataSource.User.Email,
                    ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                });
                break;
            case 4:
                if (Extension != null)
                {
                    Extension.ApprovalHistories.Add(new ExtensionApprovalHistory
                    {
                        Date = DateTime.UtcNow,
                        ApprovalAction = ApprovalAction.ApprovedRejected,
                        ActionBy = GlobalDataSource.User.Email,
                        ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                        ReviewDate = Extension.ReviewDate,
                        ExtensionNo = Extension.ExtensionNo,
                        DurationExtended = Extension.DurationExtended,
                    });
                }
                else
                {
                    item.CloseOut.ApprovalHistories.Add(new CloseOutApprovalHistory
                    {
                        Date = DateTime.UtcNow,
                        ApprovalAction = ApprovalAction.ApprovedRejected,
                        ActionBy = GlobalDataSource.User.Email,
                        ManagerApprovals = new Collection<ManagerApproval>(ManagerApprovals.ToList()),
                        CloseOutState = item.CloseOut.CloseOutState,
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Fills the dropdown options from the user service. At CloseOut it lists every active user
    /// with one fixed role. At other steps it searches names using the dropdown's skip and top,
    /// with a missing value read as zero. Errors are reported and the old options kept; the
    /// component re-renders either way.
    /// </summary>
    private async Task LoadApproversAsync(LoadDataArgs args)
    {
        try
        {
            ICollection<User> users;
            if (Item.ManagementOfChangeCurrentStep == ManagementOfChangeCurrentStep.CloseOut)
            {
                users = await GetUsersAsync("OOC AND OIM (OFFSHORE)");
            }
            else
            {
                users = await GetUsersAsync(args.Filter, args.Skip.GetValueOrDefault(), args.Top.GetValueOrDefault());
            }

            // The count is the number of users returned for this request, not a total.
            approversCount = users.Count;
            approverOptionList = users.Select(x => new Approver
            {
                Email = x.Email,
                Name = x.Name,
                Department = x.Department,
                Designation = x.Position,
            }).ToList();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        StateHasChanged();
    }

    /// <summary>
    /// Active users whose role equals the given text, ignoring case by upper-casing both sides,
    /// ordered by name descending. Returns null after reporting a failure.
    /// </summary>
    private async Task<ICollection<User>> GetUsersAsync(string role)
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            return await GetGenericService(serviceScope).Get()
                .Where(x => x.Status == UserStatus.Active)
                .Where(x => x.Role.ToUpper() == role.ToUpper())
                .OrderByDescending(x => x.Name)
                .ToCollectionAsync(true);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return null;
    }

    /// <summary>
    /// Applies the predicate, orders users by name descending, then pages with skip and top
    /// (defaults 0 and 10). Returns null after reporting a failure.
    /// </summary>
    private async Task<ICollection<User>> GetUsersAsync(Expression<Func<User, bool>> predicate, int skip = 0, int top = 10)
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            return await GetGenericService(serviceScope).Get()
                .Where(predicate)
                .OrderByDescending(x => x.Name)
                .Skip(skip)
                .Take(top)
                .ToCollectionAsync(false);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return null;
    }

    /// <summary>
    /// Turns the delegation entries for the given e-mails into approvers. Any failure yields an
    /// empty collection.
    /// </summary>
    private async Task<ICollection<Approver>> GetDelegationPersonInChargeAsync(params string[] emails)
    {
        ICollection<Approver> approvers = Array.Empty<Approver>();
        try
        {
            var delegations = await GetDelegationsAsync(emails);
            approvers = await GetApproversAsync(delegations);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return approvers;
    }

    /// <summary>
    /// For each e-mail, looks up the person's department, then collects the delegations for that
    /// e-mail and department and removes duplicates. A failure on any e-mail discards all results
    /// and returns an empty array.
    /// </summary>
    private async Task<ICollection<string>> GetDelegationsAsync(params string[] emails)
    {
        try
        {
            var results = new List<string>();
            foreach (var email in emails)
            {
                var person = await UserServiceClient.Person_GetPersonAsync(email);
                foreach (var delegation in await UserServiceClient.Delegation_GetDelegationsAsync(email, person.Department))
                {
                    results.Add(delegation);
                }
            }

            return results.Distinct().ToList();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return Array.Empty<string>();
    }

    /// <summary>
    /// Full name for the e-mail, or an empty string after reporting a failure.
    /// </summary>
    private async Task<string> GetFullNameAsync(string email)
    {
        try
        {
            return (await UserService.GetPersonAsync(email)).FullName;
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        return string.Empty;
    }

    /// <summary>
    /// Case-insensitive name search that matches any user whose name contains the text.
    /// </summary>
    private Task<ICollection<User>> GetUsersAsync(string name, int skip = 0, int top = 10)
    {
        return GetUsersAsync(x => x.Name.ToUpper().Contains(name.ToUpper()), skip, top);
    }

    /// <summary>
    /// As with the other resolvers, the service belongs to the given scope and must not outlive it.
    /// </summary>
    private IGenericService<User> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<User, IUserUnitOfWork>>();
    }

    private IGenericService<ManagementOfChangeRecord> GetGenericMOCService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<ManagementOfChangeRecord, IManagementOfChangeUnitOfWork>>();
    }

    private IGenericService<DefaultApprover> GetDefaultApproverService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DefaultApprover, IManagementOfChangeUnitOfWork>>();
    }
}
