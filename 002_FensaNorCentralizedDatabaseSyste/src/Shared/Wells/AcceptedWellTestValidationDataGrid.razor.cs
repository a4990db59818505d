/*
 * Shows accepted well tests for one well and date range in a paged, sortable Radzen grid inside an
 * Ant Design layout. Row actions come from a right-click menu, and two export buttons sit in the
 * header. Whenever the grid needs a page it calls LoadDataAsync, which sends a query through the
 * scoped mediator built from WellName, DateRange and the grid's sort and paging arguments. Menu
 * picks pass through OnMenuItemClickAsync to ShowDialogAsync, which confirms and exports, opens a
 * view or history dialog, or sends the row to Prosper, then reloads this grid and the parent
 * management component. The whole render tree, including columns, menus and the grid reference, is
 * built by hand with builder calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Radzen;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using Radzen.Blazor;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using OneOf;
using Microsoft.AspNetCore.Components.Web;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;
using Task = System.Threading.Tasks.Task;
using DailyRawWellTest = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI.DailyRawWellTest;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells;

public class AcceptedWellTestValidationDataGrid : ComponentBase, IDisposable
{
    #region Binding Proeprites

    /// <summary>
    /// Current page of rows handed to the grid on each render. LoadDataAsync replaces it as a whole
    /// and never appends to it.
    /// </summary>
    IEnumerable<AcceptedWellTestValidation> data;

    /// <summary>
    /// Total number of matches across all pages. LoadDataAsync sets it, and the grid receives it as
    /// Count so the pager knows how many pages exist.
    /// </summary>
    int count;

    /// <summary>
    /// Passed to the grid's IsLoading parameter. LoadDataAsync turns it on before the query and off
    /// once the rows are stored.
    /// </summary>
    bool isLoading = default;

    /// <summary>
    /// Filled by the reference capture in BuildRenderTree, so it exists only after the first
    /// render. ReloadAsync, ShowDialogAsync, the Refresh item and Dispose all go through it.
    /// </summary>
    RadzenDataGrid<AcceptedWellTestValidation> grid;

    /// <summary>
    /// Well that the query filters on. It is also the fallback well for a database export when no
    /// row supplies one.
    /// </summary>
    [Parameter]
    public string WellName { get; set; }

    /// <summary>
    /// Parent component that ShowDialogAsync reloads after every action except History, so its own
    /// view stays in step with the grid.
    /// </summary>
    [Parameter]
    public WellTestValidationManagement WellTestValidationManagement { get; set; }

    /// <summary>
    /// Start and End go into the query as nullable values and are cast to DateTimeOffset for both
    /// exports.
    /// </summary>
    [Parameter]
    public Domain.Filters.DateRange DateRange { get; set; }

    #endregion Binding Proeprites

    #region Injectable Services

    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; }

    [Inject]
    private DialogService DialogService { get; set; }

    [Inject]
    private ContextMenuService ContextMenuService { get; set; }

    [Inject]
    public BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject]
    private IScopedMediator Mediator { get; set; }

    [Inject]
    private Domain.CommonHelpers.ICommonHelper CommonHelper { get; set; }

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private IAuthorizationService AuthorizationService { get; set; }

    /// <summary>
    /// Set once by OnInitializedAsync and read each time the context menu is built. It is true only
    /// when the WellAllocation.ReadWrite policy succeeds for the current user, and it gates the
    /// export and Prosper items.
    /// </summary>
    private bool canWrite;

    protected override async Task OnInitializedAsync()
    {
        // Checked once here: an AuthorizeView inside the context menu checks again on every
        // render of the menu and so re-renders it without end.
        var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
        canWrite = (await AuthorizationService.AuthorizeAsync(user, "WellAllocation.ReadWrite")).Succeeded;
    }

    /// <summary>
    /// Chooses the menu layout in OnCellContextMenu. When true, the full menu with the write items
    /// is built; when false, only View, Refresh and History appear.
    /// </summary>
    private bool isEditable = true;    



    #endregion Injectable Services

    #region Methods
    /// <summary>
    /// Sets WellName before reloading because the reload calls back into LoadDataAsync, which reads
    /// WellName when it builds the query. Swapping the two lines would load the previous well.
    /// </summary>
    public Task ReloadAsync(string wellName)
    {
        WellName = wellName;
        return grid.Reload();                 
    }

    /// <summary>
    /// Runs one menu action chosen by number. 1 and 2 ask for confirmation and then export; 5 opens
    /// the audit history and returns early; 6 sends the row to Prosper; any other value, such as 3
    /// from View, opens the row dialog. The grid and the parent reload afterwards, even when the
    /// confirmation was declined. Exceptions become notifications instead of reaching the caller.
    /// </summary>
    public async Task ShowDialogAsync(AcceptedWellTestValidation data, int menuAction, string title)
    {
        try
        {
            // Closes the context menu first so it does not stay open over the dialog.
            ContextMenuService.Close();

            if (menuAction == 1 || menuAction == 2)
            {
                var result = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(),
                   new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                // The dialog result is dynamic. Only a literal true runs the export, so closing
                // the dialog (null) or answering no skips it.
                if (result == true)
                {
                    switch (menuAction)
                    {
                        case 1:
                            await ExportToSummaryAsync();
                            break;
                        case 2:
                            // This field holds the row's well name only for this export, so later
                            // exports from the header button use WellName.
                            this.wellNameForExportToDB = data.WellName;
                            await ExportToDatabaseAsync();
                            // ExportToDatabaseAsync catches its own errors, so this reset still
                            // runs when the export fails.
                            this.wellNameForExportToDB = string.Empty;
                            break;
                    }
                }
            }
            else if (menuAction == 5)
            {
                await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, object>() { { "Id", data.Id }, { "TableName", typeof(WellTestValidation).Name } }, new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                // History only reads data, so it returns before the reloads below.
                return;
            }
            else if (menuAction == 6)
            {
                await UpdateProsperDataAsync(data);
            }
            else
            {
                // The action number is passed on so the dialog knows which menu item opened it.
                await DialogService.OpenAsync<AcceptedWellTestValidationDialog>(title, new Dictionary<string, object> { { "Item", data }, { "MenuAction",  menuAction} }, Constant.DialogOptions);
            }

            // This grid reloads first and then the parent, so both show any change the dialog,
            // export or Prosper update made.
            await grid.Reload();
            await WellTestValidationManagement.ReloadAsync();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Callback the grid fires on the first load and on each page or sort change. It maps the
    /// grid's skip, top, sorts and filters, plus WellName and the date range, onto one query and
    /// stores the returned page and total count.
    /// </summary>
    async Task LoadDataAsync(LoadDataArgs args)
    {
        try
        {
            this.isLoading = true;

            // Example: with PageSize 500 and the user on page 3, the grid passes Skip 1000 and Top
            // 500, so the query returns rows 1001 to 1500.
            var result = await Mediator.SendAsync(new AcceptedWellTestValidationQuery()
            {
                WellName = WellName,
                SortDescriptors = args.Sorts,
                Skip = args.Skip,
                Top = args.Top,
                FilterDescriptors = args.Filters,
                FromDate = this.DateRange?.Start,
                ToDate = this.DateRange?.End,
            });

            // The count is every accepted test the query matches, not only this page's rows, so
            // the pager offers the further pages.
            this.count = (int)((CountedCollection<AcceptedWellTestValidation>)result.Data).TotalCount.GetValueOrDefault();

            // Copied into a list so the grid holds a fixed set of rows for this page across
            // renders.
            this.data = result.Data.ToList();

            this.isLoading = false;
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Sends the summary export for the date range. It carries no well name, so the menu and the
    /// header button run the same command. Failures are shown as notifications and not rethrown,
    /// which lets ShowDialogAsync go on to its reloads.
    /// </summary>
    private async Task ExportToSummaryAsync()
    {
        try
        {
            await Mediator.SendAsync(new AcceptedWellTestValidationExportToSummaryCommand()
            {
                AcceptedWellTestReportQuery = new AcceptedWellTestReportQuery
                {
                    StartDate = (DateTimeOffset)this.DateRange.Start,
                    EndDate = (DateTimeOffset)this.DateRange.End
                }
            });

            BrinotroNotificationService.NotifySuccess("Exported successfully");
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }

    }

    /// <summary>
    /// Well name of the row whose menu started a database export. It is empty outside that call, so
    /// header-button exports fall back to WellName.
    /// </summary>
    string wellNameForExportToDB = string.Empty;

    private async Task ExportToDatabaseAsync()
    {
        try
        {
            // The row's well name takes priority over WellName. Example: exporting from a row of
            // well B while WellName is A sends B; the header button, with this field empty, sends
            // A.
            var wellName = string.IsNullOrEmpty(this.wellNameForExportToDB) ? this.WellName : this.wellNameForExportToDB;

            if (string.IsNullOrEmpty(wellName))
            {
                // Thrown only to reach the catch below, which shows the message as a notification.
                // Nothing is sent when no well is known.
                throw new Exception("Well name is required, please select a well name at above well drop down to proceed");
            }

            await Mediator.SendAsync(new AcceptedWellTestValidationExportToDatabaseCommand()
            {
                ExportToDatabaseQuery = new ExportToDatabaseQuery
                {
                    WellName = wellName,
                    StartDate = (DateTimeOffset)this.DateRange.Start,
                    EndDate = (DateTimeOffset)this.DateRange.End
                }
            });

            BrinotroNotificationService.NotifySuccess("Exported successfully");
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Builds a daily raw well test from the row's values and sends it, with the row's Id, as a
    /// Prosper update command. Errors are reported here, so ShowDialogAsync still reloads
    /// afterwards.
    /// </summary>
    private async Task UpdateProsperDataAsync(AcceptedWellTestValidation data)
    {
        try
        {
            // Keeps only the row's year, month and day and sets the time to midnight with zero
            // offset. A row stamped mid-afternoon at a local offset is therefore sent as 00:00
            // +00:00 of the same calendar day. Both Date and TestStartDate use this value.
            var testDate = new DateTimeOffset(data.Date.Year, data.Date.Month, data.Date.Day, 0, 0, 0, new TimeSpan());

            DailyRawWellTest dailyRawWellTest = new DailyRawWellTest()
            {
                WellName = data.WellName,
                WellTestName = data.WellTestName,
                Date = testDate,
                Duration = data.Duration,
                Remark = data.Remarks,
                TestStartDate = testDate,
                Choke = data.Choke,
                Whp = data.WHP,
                Wht = data.WHT,
                WaterCut = data.WCUT,
                GasTestRate = data.GasTestRate,
                Wgr = data.WGR,
                Cgr = data.CGR,
                CondyTestRate = data.CondyTestRate,
                ProduceWater = data.ProdWater,
                FlowlinePressure = data.FlowlinePressure,
                FlowlineTemperature = data.FlowlineTemperature,
                TestSeparatorPressure = data.TestSeparatorPressure,
                GasTestTemperature = data.TestSeparatorTemperature
            };

            await Mediator.SendAsync(new ProsperUpdateDataCommand()
            {
                DailyRawWellTest = dailyRawWellTest,
                Id = data.Id
            });

            BrinotroNotificationService.NotifySuccess("Update prosper completed");
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    public void Dispose()
    {
        // Releases the grid captured during rendering when this component is torn down.
        grid.Dispose();
    }

    #endregion Methods

    /// <summary>
    /// Formatter used by the Duration column template. It hands the value to the common helper to
    /// produce the cell text.
    /// </summary>
    private string FormatTimeOfDay(object value)
    {
        return this.CommonHelper.FormatTimeOfString(value);
    }

    private async Task OnCellContextMenu(MouseEventArgs args)
    {
        // True only for a cell event whose row has a non-default Id. The empty-grid area raises a
        // plain MouseEventArgs, so there every row-bound item is hidden and only Refresh remains.
        var hasRowData = args is DataGridCellMouseEventArgs<AcceptedWellTestValidation> dataGridColumnTemplateContext ? dataGridColumnTemplateContext.Data.Id != default : default;

        if (!this.isEditable)
        {
            this.ContextMenuService.Open(args,
                ds => menu =>
                {
                    menu.OpenComponent<RadzenMenu>(0);
                    // The cell args are cast with as, which gives null from the empty-grid area.
                    // Only Refresh is visible there, and it never reads the row.
                    menu.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<AcceptedWellTestValidation>, e)));
                    menu.AddComponentParameter(2, "ChildContent", (RenderFragment)(items =>
                    {
                        AddMenuItem(items, 3, "View ...", 3, "launch", hasRowData);
                        AddMenuItem(items, 4, "Refresh", 4, "refresh");
                        AddMenuItem(items, 5, "History...", 5, "history", hasRowData);
                    }));
                    menu.CloseComponent();
                });

        }
        else
        {
            this.ContextMenuService.Open(args,
                ds => menu =>
                {
                    menu.OpenComponent<RadzenMenu>(0);
                    menu.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<AcceptedWellTestValidation>, e)));
                    menu.AddComponentParameter(2, "ChildContent", (RenderFragment)(items =>
                    {
                        // The write items sit inside this condition but keep fixed sequence
                        // numbers 0 to 2, and the other items keep 6 to 8. This lets the render
                        // diff match items correctly whether canWrite is true or false.
                        if (canWrite)
                        {
                            AddMenuItem(items, 0, "Export to Well Test Summary ...", 1, "assessment", hasRowData);
                            AddMenuItem(items, 1, "Export to Well Test Database ...", 2, "assignment", hasRowData);
                            AddMenuItem(items, 2, "Update Prosper Data ...", 6, "backup", hasRowData);
                        }
                        AddMenuItem(items, 6, "View ...", 3, "launch", hasRowData);
                        AddMenuItem(items, 7, "Refresh", 4, "refresh");
                        AddMenuItem(items, 8, "History...", 5, "history", hasRowData);
                    }));
                    menu.CloseComponent();
                });

        }
    }

    /// <summary>
    /// Wraps each item in its own region so inner sequence numbers restart at 0 and cannot clash
    /// with sibling items. The value is what OnMenuItemClickAsync switches on, and visible=false
    /// keeps the item in the tree but hidden.
    /// </summary>
    private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string text, int value, string icon, bool visible = true)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenMenuItem>(0);
        builder.AddComponentParameter(1, "Text", text);
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "Icon", icon);
        builder.AddComponentParameter(4, "Visible", visible);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Maps the clicked item's Value to a dialog title and hands off to ShowDialogAsync. Refresh
    /// (4) reloads only this grid and leaves the parent alone. A value outside 1 to 6 does nothing.
    /// </summary>
    private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<AcceptedWellTestValidation> args, MenuItemEventArgs e)
    {
        var menuValue = (int)e.Value;

        if (menuValue == 1)
        {
            await this.ShowDialogAsync(args.Data, menuValue, "Export to well test summary");
        }
        else if (menuValue == 2)
        {
            await ShowDialogAsync(args.Data, menuValue, "Export to well test database");
        }
        else if (menuValue == 3)
        {
            await this.ShowDialogAsync(args.Data, menuValue, "View");
        }
        else if (menuValue == 5)
        {
            await this.ShowDialogAsync(args.Data, menuValue, "History");
        }
        else if (menuValue == 6)
        {
            await this.ShowDialogAsync(args.Data, menuValue, "Update prosper data");
        }
        else if (menuValue == 4)
        {
            await grid.Reload();
        }

    }

    /// <summary>
    /// Builds an Ant Design layout with two parts: a header row holding the caption and the two
    /// export buttons, and a content area holding the grid. Data, Count and IsLoading are pushed on
    /// every render, while rows are fetched only through the LoadData callback.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AntDesign.Layout>(0);
        builder.AddComponentParameter(1, "Style", "height:100%;");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(layout =>
        {
            layout.OpenComponent<AntDesign.Header>(3);
            layout.AddComponentParameter(4, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(5, "div");
                header.AddAttribute(6, "class", "row");
                header.AddMarkupContent(7, "<div class=\"col-4\"><span>Accepted Test</span></div>");
                header.OpenElement(8, "div");
                header.AddAttribute(9, "class", "col-8 float-right align-items-center text-right mt-1");
                header.OpenComponent<AntDesign.Space>(10);
                // Space takes a OneOf size, so the string is converted explicitly.
                header.AddComponentParameter(11, "Size", (OneOf<string, (string, string)>)"middle");
                header.AddComponentParameter(12, "ChildContent", (RenderFragment)(space =>
                {
                    AddExportButton(space, 13, ExportToSummaryAsync, "file-excel", "Export As Well Test Summary");
                    AddExportButton(space, 14, ExportToDatabaseAsync, "database", "Export To Well Test Database");
                }));
                header.CloseComponent();
                header.CloseElement();
                header.CloseElement();
            }));
            layout.CloseComponent();

            layout.OpenComponent<AntDesign.Content>(15);
            layout.AddComponentParameter(16, "Style", "height:100%;");
            layout.AddComponentParameter(17, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenDataGrid<AcceptedWellTestValidation>>(18);
                content.AddComponentParameter(19, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
                // Supplying LoadData makes paging and sorting server-driven: the grid asks
                // LoadDataAsync for each page instead of slicing the Data it already holds.
                content.AddComponentParameter(20, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
                content.AddComponentParameter(21, "KeyProperty", "Id");
                content.AddComponentParameter(22, "Data", data);
                content.AddComponentParameter(23, "Count", count);
                content.AddComponentParameter(24, "IsLoading", isLoading);
                content.AddComponentParameter(25, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                content.AddComponentParameter(26, "AllowSorting", true);
                content.AddComponentParameter(27, "AllowFiltering", false);
                content.AddComponentParameter(28, "class", "rz-grid-table-small");
                content.AddComponentParameter(29, "ColumnWidth", "200px");
                content.AddComponentParameter(30, "AllowColumnResize", true);
                content.AddComponentParameter(31, "AllowMultiColumnSorting", true);
                content.AddComponentParameter(32, "ShowMultiColumnSortingIndex", true);
                content.AddComponentParameter(33, "PagerAlwaysVisible", false);
                content.AddComponentParameter(34, "AllowPaging", true);
                // Example: 1,200 matches give pages of 500, 500 and 200. With PagerAlwaysVisible
                // off, the pager can hide itself when everything fits on one page.
                content.AddComponentParameter(35, "PageSize", 500);
                content.AddComponentParameter(36, "AllowAlternatingRows", false);
                content.AddComponentParameter(37, "Responsive", true);
                content.AddComponentParameter(38, "Density", Density.Compact);
                content.AddComponentParameter(39, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<AcceptedWellTestValidation>>(this, OnCellContextMenu));
                content.AddComponentParameter(40, "AllowVirtualization", false);
                content.AddComponentParameter(41, "EmptyTemplate", (RenderFragment)(empty =>
                {
                    empty.OpenElement(0, "div");
                    empty.AddAttribute(1, "class", "row h-100 vw-100");
                    // The empty template has its own context-menu handler with the browser menu
                    // suppressed, so Refresh stays reachable when the grid has no rows to
                    // right-click.
                    empty.AddAttribute(2, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, OnCellContextMenu));
                    empty.AddEventPreventDefaultAttribute(3, "oncontextmenu", true);
                    empty.AddMarkupContent(4, "<p class=\"no-record-to-display\">No records to display.</p>");
                    empty.CloseElement();
                }));
                content.AddComponentParameter(42, "Columns", (RenderFragment)BuildColumns);
                // This capture is what fills grid. It takes effect after this render, so grid has
                // no value before the first render completes.
                content.AddComponentReferenceCapture(43, value => grid = (RadzenDataGrid<AcceptedWellTestValidation>)value);
                content.CloseComponent();
            }));
            layout.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Header buttons render only for users with the WellAllocation.ReadWrite policy. They call the
    /// same export methods as the menu, but with no row, so the well comes from WellName.
    /// </summary>
    private void AddExportButton(RenderTreeBuilder builder, int sequence, Func<Task> onClick, string iconType, string text)
    {
        // The region keeps inner sequence numbers local, so both buttons can reuse 0 to 14 without
        // clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<AntDesign.SpaceItem>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<AuthorizeView>(2);
            item.AddComponentParameter(3, "Policy", "WellAllocation.ReadWrite");
            item.AddComponentParameter(4, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorized =>
            {
                authorized.OpenComponent<AntDesign.Button>(5);
                authorized.AddComponentParameter(6, "Type", "primary");
                authorized.AddComponentParameter(7, "Size", "large");
                // The callback is created with this component as receiver, so the component
                // re-renders once the export task finishes.
                authorized.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
                authorized.AddComponentParameter(9, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<AntDesign.Icon>(10);
                    button.AddComponentParameter(11, "Type", iconType);
                    button.AddComponentParameter(12, "Theme", "outline");
                    button.AddComponentParameter(13, "Class", "anticon-big");
                    button.CloseComponent();
                    button.AddMarkupContent(14, $"<span style=\"font-size: 18px; margin-left: 10px;\">{text}</span>");
                }));
                authorized.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildColumns(RenderTreeBuilder columns)
    {
        // Column order follows the sequence numbers. Well and Well Test Name are frozen, so they
        // stay in view while the other columns scroll sideways.
        AddColumn(columns, 0, "WellName", "Well", "70px", frozen: true);
        AddColumn(columns, 1, "WellTestName", "Well Test Name", "70px", frozen: true);
        // Starts sorted descending so the newest test shows first. The cell shows DateUI, even
        // though Property names Date for sorting.
        AddColumn(columns, 2, "Date", "Date", "100px", headerKey: "Date", unit: "(DD-MM-YYYY)", sortOrder: SortOrder.Descending,
            template: context => cell => cell.AddContent(0, context.DateUI.ToDateString()));
        AddColumn(columns, 3, "Duration", StringLocalizer["Duration"], "70px", headerKey: "Duration", unit: "HH:MM",
            template: context => cell => cell.AddContent(0, FormatTimeOfDay(context.Duration)));
        // F2 shows two decimals, so 3.14159 displays as 3.14.
        AddColumn(columns, 4, "Choke", StringLocalizer["Choke"], "100px", "{0:F2}", "Choke", "%");
        AddColumn(columns, 5, "WHP", StringLocalizer["WHP"], "100px", "{0:F2}", "WHP", "bar");
        AddColumn(columns, 6, "WHT", StringLocalizer["WHT"], "100px", "{0:F2}", "WHT", "deg C");
        AddColumn(columns, 7, "GasTestRate", StringLocalizer["GasTestRate"], "100px", "{0:F2}", "GasTestRate", "MMscf/d");
        AddColumn(columns, 8, "CondyTestRate", StringLocalizer["CondyTestRate"], "100px", "{0:F2}", "CondyTestRate", "bbl/d");
        AddColumn(columns, 9, "WCUT", StringLocalizer["WaterCut"], "100px", "{0:F2}", "WaterCut", "%");
        // This column has no format string, so water values appear with the column's default
        // formatting.
        AddColumn(columns, 10, "ProdWater", StringLocalizer["Water"], "70px", headerKey: "Water", unit: "bbl/d");
        AddColumn(columns, 11, "CGR", StringLocalizer["CGR"], "70px", "{0:F2}");
        AddColumn(columns, 12, "WGR", StringLocalizer["WGR"], "70px", "{0:F2}");
        AddColumn(columns, 13, "DHGP", StringLocalizer["DHGP"], "70px", "{0:F2}", "DHGP", "psig");
        AddColumn(columns, 14, "FlowlinePressure", StringLocalizer["FlowlinePressure"], "70px", "{0:F2}", "FlowlinePressure", "bar");
        AddColumn(columns, 15, "FlowlineTemperature", StringLocalizer["FlowlineTemperature"], "70px", "{0:F2}", "FlowlineTemperature", "deg C");
        AddColumn(columns, 16, "TestSeparatorPressure", StringLocalizer["TestSeparatorPressure"], "70px", "{0:F2}", "TestSeparatorPressure", "bar");
        AddColumn(columns, 17, "TestSeparatorTemperature", StringLocalizer["TestSeparatorTemperature"], "70px", "{0:F2}", "TestSeparatorTemperature", "deg C");
    }

    /// <summary>
    /// Optional settings are added only when given, so an omitted one leaves the column's own
    /// default. Editable is always false, which makes every column read-only here.
    /// </summary>
    private void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width,
        string formatString = null, string headerKey = null, string unit = null, bool frozen = false,
        SortOrder? sortOrder = null, RenderFragment<AcceptedWellTestValidation> template = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<CommonEditableFieldColumn<AcceptedWellTestValidation>>(0);
        builder.AddComponentParameter(1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        builder.AddComponentParameter(5, "Width", width);

        if (formatString != null)
        {
            builder.AddComponentParameter(6, "FormatString", formatString);
        }

        if (sortOrder.HasValue)
        {
            builder.AddComponentParameter(7, "SortOrder", sortOrder);
        }

        builder.AddComponentParameter(8, "Editable", false);

        if (frozen)
        {
            builder.AddComponentParameter(9, "Frozen", true);
        }

        if (headerKey != null)
        {
            // The header shows the localized name with the unit on a second line, for example the
            // WHP name above bar. The unit is added as markup after a line break.
            builder.AddComponentParameter(10, "HeaderTemplate", (RenderFragment)(header =>
            {
                header.AddContent(0, (string)StringLocalizer[headerKey]);
                header.AddMarkupContent(1, " <br> " + unit);
            }));
        }

        if (template != null)
        {
            builder.AddComponentParameter(11, "Template", template);
        }

        builder.CloseComponent();
        builder.CloseRegion();
    }
}
