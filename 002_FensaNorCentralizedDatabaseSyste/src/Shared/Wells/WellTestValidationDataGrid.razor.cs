/*
 * Shows well test validation records in a paged, sortable Radzen grid and drives their review
 * through a right-click menu. The grid calls LoadDataAsync with its paging and sort state. That
 * method queries the mediator with WellName and DateRange and stores the rows and total count for
 * the next render. A right-click builds a menu whose items depend on canWrite and on whether a
 * real row was hit. The chosen item's number flows through OnMenuItemClickAsync into
 * ShowDialogAsync, which opens a dialog, may send a command, and reloads both the grid and the
 * parent WellTestValidationManagement. The grid reference is captured during render, so it must
 * exist before ReloadAsync, ShowDialogAsync or Dispose runs.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using Task = System.Threading.Tasks.Task;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells;

/// <summary>
/// Renders its markup in code rather than from a template, and implements IDisposable only to pass
/// disposal on to the captured grid.
/// </summary>
public class WellTestValidationDataGrid : ComponentBase, IDisposable
{

    /// <summary>
    /// Rows of the page currently loaded, replaced on every LoadDataAsync call; null until the grid
    /// first asks for data.
    /// </summary>
    private IEnumerable<WellTestValidation> data;
    /// <summary>
    /// Total number of records matching the query, not just the rows of this page; the grid derives
    /// its page count from it.
    /// </summary>
    private int count;
    private bool isLoading;
    /// <summary>
    /// Chooses between the two menu layouts in OnCellContextMenu; while it is true, the layout that
    /// can offer write actions is used.
    /// </summary>
    private bool isEditable = true;
    /// <summary>
    /// Set by the reference capture in BuildRenderTree on render, so it is null before the first
    /// render completes.
    /// </summary>
    private RadzenDataGrid<WellTestValidation> grid;

    [Inject] private ICommonHelper CommonHelper { get; set; }

    /// <summary>
    /// Sent as the well filter on every query; ReloadAsync replaces it before asking the grid to
    /// reload.
    /// </summary>
    [Parameter] public string WellName { get; set; }

    /// <summary>
    /// May be null, in which case both date bounds of the query are null.
    /// </summary>
    [Parameter] public DateRange DateRange { get; set; }

    /// <summary>
    /// Parent component reloaded after actions that change records, so views outside this grid show
    /// the new state.
    /// </summary>
    [Parameter] public WellTestValidationManagement WellTestValidationManagement { get; set; }

    [Inject] private DialogService DialogService { get; set; }

    [Inject] private ContextMenuService ContextMenuService { get; set; }

    [Inject] public BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject] private IScopedMediator Mediator { get; set; }

    [Inject] private IStringLocalizer<Resource> StringLocalizer { get; set; }

    [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject] private IAuthorizationService AuthorizationService { get; set; }

    /// <summary>
    /// Stays false until OnInitializedAsync finishes, so the write actions are hidden until then.
    /// </summary>
    private bool canWrite;

    protected override async Task OnInitializedAsync()
    {
        // Checked once here: an AuthorizeView inside the context menu checks again on every
        // render of the menu and so re-renders it without end.
        var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
        // The policy name must match a policy the host registers; only a successful result turns
        // the write items on.
        canWrite = (await AuthorizationService.AuthorizeAsync(user, "WellAllocation.ReadWrite")).Succeeded;
    }



    /// <summary>
    /// Sets the well before reloading because the grid's reload calls back into LoadDataAsync,
    /// which reads WellName.
    /// </summary>
    public Task ReloadAsync(string wellName)
    {
        WellName = wellName;
        // Returns the grid's task so callers can await the refreshed rows; needs grid to have been
        // captured by a render.
        return grid.Reload();
    }

    /// <summary>
    /// menuAction uses the numbers set as menu item values in OnCellContextMenu: 0 Accept for info,
    /// 1 Accept for allocation, 2 Reject, 3 View, 5 History, 6 Run model, 7 Edit, 8 Chart. Any
    /// exception, whether from a dialog, a command or a reload, is reported through the
    /// notification service instead of being rethrown.
    /// </summary>
    public async Task ShowDialogAsync(WellTestValidation data, int menuAction, string title)
    {
        try
        {
            //Close Context Menu before show dialog
            ContextMenuService.Close();

            // Actions 0, 1, 2 and 6 need only a yes or no answer, so they share one confirmation
            // dialog that takes no parameters.
            if (menuAction is 0 or 1 or 2 or 6)
            {
                var option = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(), new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                // Closing or cancelling the dialog gives no true result, so no command is sent;
                // the parent reload below still runs.
                if (option == true)
                {
                    // Builds a list holding just this record's Id, so each action changes exactly
                    // one record.
                    WellTestValidationUpdateCommand update = new()
                    {
                        wellTestValidationIds = new List<long>() { data.Id }
                    };

                    // Maps the menu number to the update action; the outer condition guarantees
                    // one of these four cases matches.
                    switch (menuAction)
                    {
                        case 0:
                            update.Action = UpdateActionEnum.AcceptedForInfo;
                            break;
                        case 1:
                            update.Action = UpdateActionEnum.AcceptedForAllocation;
                            break;
                        case 2:
                            update.Action = UpdateActionEnum.Reject;
                            break;
                        case 6:
                            update.Action = UpdateActionEnum.RunWithGasModel;
                            break;
                    }

                    // If the command fails, control jumps to the catch, so the success notice and
                    // all the reloads are skipped.
                    await Mediator.SendAsync(update);

                    BrinotroNotificationService.NotifySuccess("Action completed");
                }

                // After this, control falls through to the shared reloads at the end of the try
                // block.
                await WellTestValidationManagement.ReloadAsync();
            }
            else if (menuAction == 5) //Audit trails
            {
                // History shows the audit trail for this record, keyed by its Id and the entity's
                // type name as the table name.
                var auditTail = await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, object>()
                {
                    { "Id", data.Id },
                    { "TableName", typeof(WellTestValidation).Name }
                }, new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                // Returns early because viewing history changes nothing, so no reload is needed.
                return;
            }
            else if (menuAction == 8)
            {
                // The chart dialog gets only a date range, not the selected record. That is why it
                // also works from the empty-grid menu, where there is no row.
                var item = await DialogService.OpenAsync<WellTestChart>("Charts", new Dictionary<string, object>()
                {
                    { "DateRange", new DateRange() { Start = DateTime.Now.Date.Subtract(TimeSpan.FromDays(365)), End = DateTime.Now.Date } }
                }, new DialogOptions()
                {
                    CssClass = "fullscreen-dialog-content",
                    Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;",
                    Resizable = false,
                    Draggable = false,
                    ShowClose = true,
                    ShowTitle = true,
                    CloseDialogOnOverlayClick = true
                });
            }
            else
            {
                // View (3), Edit (7) and any other number go to the detail dialog. The dialog
                // receives the same record instance as Item, together with the action number.
                var confirmation = await DialogService.OpenAsync<WellTestValidationDialog>(title, new Dictionary<string, object>() { { "Item", data }, { "MenuAction", menuAction } }, Constant.DialogOptions);

                // Only a true result from the dialog saves. The saved object is the instance the
                // dialog was given, so any edits it made to that instance are what gets upserted.
                if (confirmation == true)
                {
                    try
                    {
                        // isLoading is cleared in finally, so a failed upsert does not leave the
                        // grid shown as loading.
                        isLoading = true;


                        // Sends the whole record as an upsert rather than a targeted update.
                        var command = new UpsertWellTestValidationCommand() { WellTestValidation = data! };
                        await Mediator.SendAsync(command);
                        BrinotroNotificationService.NotifyItemUpdated();
                    }
                    finally
                    {
                        isLoading = false;
                    }
                }
            }

            // Runs after every branch except History, including Chart and declined confirmations,
            // so the grid and the parent always reflect the server state.
            await grid.Reload();
            await WellTestValidationManagement.ReloadAsync();
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }
    }

    /// <summary>
    /// The grid invokes this through its LoadData parameter on first render, on paging and sorting,
    /// and on every grid.Reload. Skip and Top come from the grid's paging: with a page size of 500,
    /// the second page asks for Skip 500 and Top 500.
    /// </summary>
    private async Task LoadDataAsync(LoadDataArgs args)
    {
        try
        {
            isLoading = true;
            // Sorts and filters are passed through as descriptors, so ordering and paging happen
            // in the query and not in memory here.
            var res = await Mediator.SendAsync(new WellTestValidationQuery
            {
                WellName = WellName,
                SortDescriptors = args.Sorts,
                FilterDescriptors = args.Filters,
                FromDate = DateRange?.Start,
                ToDate = DateRange?.End,
                Skip = args.Skip,
                Top = args.Top
            });
            // Count sets how many pages the grid offers, so it is every test the query matches,
            // not only this page's rows.
            count = (int)((CountedCollection<WellTestValidation>)res.Data).TotalCount.GetValueOrDefault();
            // Materialized into a list so that rendering does not enumerate the query result
            // again.
            data = res.Data.ToList();
            isLoading = false;
        }
        catch (Exception e)
        {
            // The exception is shown to the user; data and count keep their previous values.
            BrinotroNotificationService.NotifyException(e);
        }
    }

    /// <summary>
    /// Delegates to the shared helper so the start, end and duration columns share one time format.
    /// </summary>
    private string FormatTimeOfDay(object value) => CommonHelper.FormatTimeOfString(value);

    /// <summary>
    /// Shortens the two accepted statuses for the narrow column. For example, AcceptedForAllocation
    /// shows as "Allocation" and any other value shows its enum name.
    /// </summary>
    private string FormatStatus(StatusEnum value) =>
        value switch
        {
            StatusEnum.AcceptedForInfo => "Info",
            StatusEnum.AcceptedForAllocation => "Allocation",
            _ => value.ToString()
        };

    /// <summary>
    /// Builds a layout with a title header and a content area holding the data grid. The sequence
    /// numbers are fixed constants so that Blazor can match frames between renders; changing or
    /// reusing them inside one builder breaks its diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AntDesign.Layout>(0);
        builder.AddComponentParameter(1, "Style", "height:100%;");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(layoutBuilder =>
        {
            layoutBuilder.OpenComponent<AntDesign.Header>(3);
            layoutBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(headerBuilder =>
                headerBuilder.AddMarkupContent(5, "<div class=\"row\"><div class=\"col-6\"><span>Test Validation</span></div></div>")));
            layoutBuilder.CloseComponent();

            layoutBuilder.OpenComponent<AntDesign.Content>(6);
            layoutBuilder.AddComponentParameter(7, "Style", "height:100%;");
            layoutBuilder.AddAttribute(8, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<RadzenDataGrid<WellTestValidation>>(9);
                contentBuilder.AddComponentParameter(10, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
                // Binding LoadData switches the grid to loading on demand, so Data and Count below
                // are whatever LoadDataAsync last stored.
                contentBuilder.AddComponentParameter(11, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
                contentBuilder.AddComponentParameter(12, "Data", data);
                contentBuilder.AddComponentParameter(13, "Count", count);
                contentBuilder.AddComponentParameter(14, "IsLoading", isLoading);
                contentBuilder.AddComponentParameter(15, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                contentBuilder.AddComponentParameter(16, "AllowSorting", true);
                // Column filtering is turned off, so the filter descriptors sent by LoadDataAsync
                // come only from the grid's own state.
                contentBuilder.AddComponentParameter(17, "AllowFiltering", false);
                contentBuilder.AddComponentParameter(18, "ColumnWidth", "200px");
                // Rows are identified by Id, the same key the commands and the audit trail use.
                contentBuilder.AddComponentParameter(19, "KeyProperty", "Id");
                contentBuilder.AddComponentParameter(20, "class", "rz-grid-table-small");
                contentBuilder.AddComponentParameter(21, "AllowColumnResize", true);
                contentBuilder.AddComponentParameter(22, "AllowMultiColumnSorting", true);
                contentBuilder.AddComponentParameter(23, "ShowMultiColumnSortingIndex", true);
                contentBuilder.AddComponentParameter(24, "AllowAlternatingRows", false);
                contentBuilder.AddComponentParameter(25, "Responsive", true);
                contentBuilder.AddComponentParameter(26, "Density", Density.Compact);
                // Right-clicking a cell passes the cell event, which carries the row, so the menu
                // can offer row actions.
                contentBuilder.AddComponentParameter(27, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<WellTestValidation>>(this, args => OnCellContextMenu(args)));
                contentBuilder.AddComponentParameter(28, "AllowVirtualization", false);
                contentBuilder.AddComponentParameter(29, "AllowPaging", true);
                // Pages of 500 rows; this value sets the Top that LoadDataAsync receives.
                contentBuilder.AddComponentParameter(30, "PageSize", 500);
                // When there are no rows, the whole empty area takes the right-click instead. It
                // passes a plain mouse event, so the menu treats it as having no row.
                contentBuilder.AddAttribute(31, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
                {
                    emptyBuilder.OpenElement(32, "div");
                    emptyBuilder.AddAttribute(33, "class", "row h-100 vw-100");
                    emptyBuilder.AddAttribute(34, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
                    // Suppresses the browser's own context menu so that only the Radzen menu
                    // appears.
                    emptyBuilder.AddEventPreventDefaultAttribute(35, "oncontextmenu", true);
                    emptyBuilder.AddMarkupContent(36, "<p class=\"no-record-to-display\">No records to display.</p>");
                    emptyBuilder.CloseElement();
                }));
                contentBuilder.AddAttribute(37, "Columns", (RenderFragment)BuildColumns);
                // Stores the grid instance that ReloadAsync, ShowDialogAsync, OnMenuItemClickAsync
                // and Dispose call into.
                contentBuilder.AddComponentReferenceCapture(38, value => grid = (RadzenDataGrid<WellTestValidation>)value);
                contentBuilder.CloseComponent();
            }));
            layoutBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds one column per record property, in display order. Headers that have a unit show it on a
    /// second line, and the templates replace the default cell text for status, date and time
    /// values.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder columns)
    {
        // The well column is frozen so it stays visible while the wide grid scrolls sideways.
        AddColumn<WellTestValidation>(columns, "WellName", "Well", "70px", frozen: true);
        AddColumn<WellTestValidation>(columns, "Status", StringLocalizer["Status"], "70px", editable: false,
            template: context => content => content.AddContent(0, FormatStatus(context.Status)));
        AddColumn<WellTestValidation>(columns, "Remark", "Remark", "70px");
        // Starts sorted by date, newest first. The header uses the localized title, with the date
        // format on the line below it.
        AddColumn<WellTestValidation>(columns, "Date", "Date", "100px", sortOrder: SortOrder.Descending, editable: false,
            headerTitle: StringLocalizer["Date"], unit: "(DD-MM-YYYY)",
            template: context => content => content.AddContent(0, context.DateUI.ToDateString()));
        AddColumn<WellTestValidation>(columns, "TestStartTime", StringLocalizer["TestStartTime"], "70px", editable: false, unit: "HH:MM",
            template: context => content => content.AddContent(0, FormatTimeOfDay(context.TestStartTime)));
        AddColumn<WellTestValidation>(columns, "TestEndTime", StringLocalizer["TestEndTime"], "70px", editable: false, unit: "HH:MM",
            template: context => content => content.AddContent(0, FormatTimeOfDay(context.TestEndTime)));
        AddColumn<WellTestValidation>(columns, "Duration", StringLocalizer["Duration"], "70px", editable: false, unit: "HH:MM",
            template: context => content => content.AddContent(0, FormatTimeOfDay(context.Duration)));
        AddColumn<WellTestValidation>(columns, "Choke", StringLocalizer["Choke"], "100px", formatString: "{0:F2}", unit: "%");
        AddColumn<WellTestValidation>(columns, "WHP", StringLocalizer["WHP"], "100px", formatString: "{0:F2}", unit: "bar");
        AddColumn<WellTestValidation>(columns, "WHT", StringLocalizer["WHT"], "100px", formatString: "{0:F2}", unit: "deg C");
        AddColumn<WellTestValidation>(columns, "DHGP", StringLocalizer["DHGP"], "100px", formatString: "{0:F2}", unit: "psig");
        AddColumn<WellTestValidation>(columns, "GasTestRate", StringLocalizer["GasTestRate"], "100px", formatString: "{0:F2}", style: "background-color: #FFCCCB;", unit: "MMscf/d");
        AddColumn<WellTestValidation>(columns, "GasPercentageDiffPreviousAcceptedGasRate", StringLocalizer["GasPercentageDiffPreviousAcceptedGasRate"], "70px", formatString: "{0:F1}", style: "background-color: #FFCCCB;", unit: "MMscf/d");
        AddColumn<WellTestValidation>(columns, "GasPercentageDiffGasModel", StringLocalizer["GasPercentageDiffGasModel"], "70px", formatString: "{0:F1}", style: "background-color: #FFCCCB;", unit: "diff %");
        AddColumn<WellTestValidation>(columns, "CalculatedGasRate", StringLocalizer["CalculatedGasRate"], "70px", formatString: "{0:F2}", unit: "MMscf/d");
        AddColumn<WellTestValidation>(columns, "CondyTestRate", StringLocalizer["CondyTestRate"], "100px", formatString: "{0:F2}", style: "background-color: lightgreen;", unit: "bbl/d");
        AddColumn<WellTestValidation>(columns, "CondyPercentageDiffPreviousAcceptedCondyRate", StringLocalizer["CondyPercentageDiffPreviousAcceptedCondyRate"], "70px", formatString: "{0:F1}", style: "background-color: lightgreen;", unit: "bbl/d");
        AddColumn<WellTestValidation>(columns, "CondyPercentageDiffCondyModel", StringLocalizer["CondyPercentageDiffCondyModel"], "70px", formatString: "{0:F1}", style: "background-color: lightgreen;", unit: "diff <br> bbl/d");
        AddColumn<WellTestValidation>(columns, "CondyPercentageDiffLastCGR", StringLocalizer["CondyPercentageDiffLastCGR"], "70px", formatString: "{0:F1}", unit: "bbl/MMscf");
        AddColumn<WellTestValidation>(columns, "CGR", StringLocalizer["Test CGR"], "70px", formatString: "{0:F1}");
        AddColumn<WellTestValidation>(columns, "Water", StringLocalizer["Water"], "70px", style: "background-color: lightblue;", unit: "bbl/d");
        AddColumn<WellTestValidation>(columns, "WaterPercentageDiffPreviousAcceptedWaterRate", StringLocalizer["WaterPercentageDiffPreviousAcceptedWaterRate"], "70px", formatString: "{0:F1}", style: "background-color: lightblue;", unit: "bbl/d");
        AddColumn<WellTestValidation>(columns, "WaterPercentageDiffWaterModel", StringLocalizer["WaterPercentageDiffWaterModel"], "70px", formatString: "{0:F1}", style: "background-color: lightblue;", unit: "%");
        AddColumn<WellTestValidation>(columns, "CalculatedWaterRate", StringLocalizer["CalculatedWaterRate"], "70px", formatString: "{0:F2}", unit: "bbl/d");
        AddColumn<WellTestValidation>(columns, "WaterPercentageDiffLastWGR", StringLocalizer["WaterPercentageDiffLastWGR"], "70px", formatString: "{0:F1}", unit: "bbl/MMscf");
        AddColumn<WellTestValidation>(columns, "WaterPercentageDiffLastWCUT", StringLocalizer["WaterPercentageDiffLastWCUT"], "70px", formatString: "{0:F1}", unit: "%");
        AddColumn<WellTestValidation>(columns, "WCUT", StringLocalizer["WCUT Test"], "100px", formatString: "{0:F2}", unit: "%");
        AddColumn<WellTestValidation>(columns, "WGR", StringLocalizer["WGR Test"], "70px", formatString: "{0:F1}");
        AddColumn<WellTestValidation>(columns, "TestSeparatorPressure", StringLocalizer["TestSeparatorPressure"], "70px", formatString: "{0:F2}", unit: "bar");
        AddColumn<WellTestValidation>(columns, "TestSeparatorTemperature", StringLocalizer["TestSeparatorTemperature"], "70px", formatString: "{0:F2}", unit: "deg C");
        AddColumn<WellTestValidation>(columns, "ResPress", StringLocalizer["ResPress"], "70px", formatString: "{0:F2}", unit: "bar");
    }

    /// <summary>
    /// Wraps one CommonEditableFieldColumn. Optional settings are added only when given, so
    /// anything left null or false keeps the column's own default. Each call opens and closes its
    /// own component frame, which lets every column reuse the sequence numbers 0 to 12.
    /// </summary>
    private static void AddColumn<TItem>(RenderTreeBuilder builder, string property, string title, string width,
        string formatString = null, string style = null, string unit = null, string headerTitle = null,
        bool frozen = false, bool? editable = null, SortOrder? sortOrder = null, RenderFragment<TItem> template = null)
    {
        builder.OpenComponent<CommonEditableFieldColumn<TItem>>(0);
        builder.AddComponentParameter(1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        builder.AddComponentParameter(5, "Width", width);
        if (frozen)
        {
            builder.AddComponentParameter(6, "Frozen", true);
        }
        if (style != null)
        {
            builder.AddComponentParameter(7, "Style", style);
        }
        if (sortOrder.HasValue)
        {
            builder.AddComponentParameter(8, "SortOrder", sortOrder);
        }
        if (editable.HasValue)
        {
            // Only an explicit value is passed, so columns that set no editable flag keep the
            // column's default.
            builder.AddComponentParameter(9, "Editable", editable.Value);
        }
        if (formatString != null)
        {
            builder.AddComponentParameter(10, "FormatString", formatString);
        }
        // A unit replaces the plain title with a header template. The header text is added as
        // encoded text, while the unit is raw markup, so a unit such as "diff <br> bbl/d" spans
        // two more lines.
        if (unit != null)
        {
            // headerTitle only matters when a unit is given. Without a unit, the column shows
            // Title as it is.
            var header = headerTitle ?? title;
            builder.AddAttribute(11, "HeaderTemplate", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.AddContent(0, header);
                headerBuilder.AddMarkupContent(1, $" <br> {unit}");
            }));
        }
        if (template != null)
        {
            builder.AddAttribute(12, "Template", template);
        }
        builder.CloseComponent();
    }

    /// <summary>
    /// hasRowData is true only for a cell event whose row has a nonzero Id; a right-click on the
    /// empty template always gives false. Row actions are passed that flag as Visible, so they hide
    /// when there is no row. Refresh and Chart pass no flag and so stay available.
    /// </summary>
    private async Task OnCellContextMenu(MouseEventArgs args)
    {
        var hasRowData = args is DataGridCellMouseEventArgs<WellTestValidation> cell && cell.Data.Id != 0;

        // Read-only layout: view, refresh, chart and history, with no commands that change data.
        if (!isEditable)
        {
            ContextMenuService.Open(args, ds => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                // For the empty-template event, the cast yields null, so only items that do not
                // read args.Data can work there; the visibility flags ensure just those are shown.
                menuBuilder.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<WellTestValidation>, e)));
                menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    AddMenuItem(itemsBuilder, "View ...", 3, "launch", hasRowData);
                    AddMenuItem(itemsBuilder, "Refresh", 4, "refresh");
                    AddMenuItem(itemsBuilder, "Chart ...", 8, "assessment");
                    AddMenuItem(itemsBuilder, "History...", 5, "history", hasRowData);
                }));
                menuBuilder.CloseComponent();
            });
        }
        else
        {
            ContextMenuService.Open(args, ds => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                menuBuilder.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<WellTestValidation>, e)));
                menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Write actions appear only for users who passed the policy check in
                    // OnInitializedAsync. Chart sits in this group, so in this layout it is hidden
                    // from read-only users.
                    if (canWrite)
                    {
                        AddMenuItem(itemsBuilder, "Run Model ...", 6, "compare_arrows", hasRowData);
                        AddMenuItem(itemsBuilder, "Chart ...", 8, "assessment");
                        AddMenuItem(itemsBuilder, "Edit ...", 7, "assignment", hasRowData);
                        AddMenuItem(itemsBuilder, "Accepted For Info ...", 0, "bookmark", hasRowData);
                        AddMenuItem(itemsBuilder, "Accepted For Allocation ...", 1, "assignment_turned_in", hasRowData);
                        AddMenuItem(itemsBuilder, "Reject ...", 2, "assignment_return", hasRowData);
                    }
                    AddMenuItem(itemsBuilder, "View ...", 3, "launch", hasRowData);
                    AddMenuItem(itemsBuilder, "Refresh", 4, "refresh");
                    AddMenuItem(itemsBuilder, "History...", 5, "history", hasRowData);
                }));
                menuBuilder.CloseComponent();
            });
        }
    }

    /// <summary>
    /// Each item is its own component frame, so the fixed sequence numbers can repeat across items.
    /// Visible is set only when a flag is given, which leaves always-available items at the
    /// component's default.
    /// </summary>
    private static void AddMenuItem(RenderTreeBuilder builder, string text, int value, string icon, bool? visible = null)
    {
        builder.OpenComponent<RadzenMenuItem>(10);
        builder.AddComponentParameter(11, "Text", text);
        builder.AddComponentParameter(12, "Value", value);
        builder.AddComponentParameter(13, "Icon", icon);
        if (visible.HasValue)
        {
            builder.AddComponentParameter(14, "Visible", visible.Value);
        }
        builder.CloseComponent();
    }

    private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<WellTestValidation> args, MenuItemEventArgs e)
    {
        // The value comes from the int passed as the item's Value in AddMenuItem, so the cast
        // matches how the menu was built.
        var menuItem = (int)e.Value;
        if (menuItem == 0)
        {
            await ShowDialogAsync(args.Data, menuItem, "Accept for info");
        }
        else if (menuItem == 1)
        {
            await ShowDialogAsync(args.Data, menuItem, "Accept for allocation");
        }
        else if (menuItem == 2)
        {
            await ShowDialogAsync(args.Data, menuItem, "Reject");
        }
        else if (menuItem == 3)
        {
            await ShowDialogAsync(args.Data, menuItem, "View");
        }
        else if (menuItem == 5)
        {
            await ShowDialogAsync(args.Data, menuItem, "History");
        }
        else if (menuItem == 6)
        {
            await ShowDialogAsync(args.Data, menuItem, "Run model");
        }
        else if (menuItem == 4)
        {
            // Refresh only reloads this grid. It needs no row, which is why it is offered on the
            // empty-grid menu.
            await grid.Reload();
        }
        else if (menuItem == 7)
        {
            await ShowDialogAsync(args.Data, menuItem, "Edit");
        }
        else if (menuItem == 8)
        {
            // Uses a null-conditional read because Chart is also offered when args is null, after
            // a right-click on the empty grid; the chart does not use the record.
            await ShowDialogAsync(args?.Data, menuItem, "Chart");
        }
    }

    public void Dispose()
    {
        // Disposes the grid captured during render.
        grid.Dispose();
    }
}
