/*
 * Shows a paged, sortable Radzen grid of daily well tests for one well and date range. A header
 * switch flips between the MPFM and PM test types, and users who pass the write policy also get an
 * Add button. The grid asks for each page through LoadDataAsync, which sends a DailyWellTestQuery
 * through the mediator and stores the rows and total count that the next render hands back to the
 * grid. Right-clicking a cell or the empty area opens a context menu whose numeric item values
 * route through OnMenuItemClickAsync to ShowDialogAsync, a refresh or the full-screen validation
 * grid. Every reload path calls into the grid field, which a reference capture fills during
 * rendering, so the grid must have rendered once first.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using OneOf;
using Radzen;
using Radzen.Blazor;
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells;

/// <summary>
/// Implements IDisposable so the captured grid is disposed when this component is removed.
/// </summary>
public class DailyWellTestDataGrid : ComponentBase, IDisposable
{
    [Parameter]
    public int Id { get; set; }
    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; }
    [Parameter]
    public string WellName { get; set; }
    [Parameter]
    public WellTestValidationManagement WellTestValidationManagement { get; set; }

    /// <summary>
    /// When DateRange is null, both FromDate and ToDate in the query are null.
    /// </summary>
    [Parameter]
    public DateRange DateRange { get; set; }
    /// <summary>
    /// The header switch shows as on when this is PM, and the Confidence column is rendered only
    /// when it is not PM.
    /// </summary>
    [Parameter]
    public RawWellTestTypeEnum RawWellTestType { get; set; } = RawWellTestTypeEnum.MPFM;
    [Inject]
    private DialogService DialogService { get; set; }
    [Inject]
    private ContextMenuService ContextMenuService { get; set; }
    /// <summary>
    /// Holds only the current page of rows, with null entries dropped, and stays null until the
    /// first load finishes.
    /// </summary>
    private IEnumerable<DailyWellTest> data;

    private IList<DailyRawWellTest> selectedDailyRawWellTests = new List<DailyRawWellTest>();

    [Inject]
    public BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject]
    private IScopedMediator Mediator { get; set; }

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private IAuthorizationService AuthorizationService { get; set; }

    /// <summary>
    /// Decides whether the Validate and Delete items appear in the editable context menu, and is
    /// fixed for the lifetime of the component.
    /// </summary>
    private bool canWrite;

    protected override async Task OnInitializedAsync()
    {
        // Checked once here: an AuthorizeView inside the context menu checks again on every
        // render of the menu and so re-renders it without end.
        var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
        // The same policy name guards the Add button through the AuthorizeView in the header, so
        // both gates agree.
        canWrite = (await AuthorizationService.AuthorizeAsync(user, "WellAllocation.ReadWrite")).Succeeded;
    }

    /// <summary>
    /// Total number of rows matching the query across all pages, which the pager uses to work out
    /// how many pages exist.
    /// </summary>
    private int count;
    private bool isLoading;
    private bool showDataPoints;

    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the grid has
    /// rendered once.
    /// </summary>
    RadzenDataGrid<DailyWellTest> grid;

    /// <summary>
    /// Sets the well name before paging so that the forced reload of the first page runs
    /// LoadDataAsync with the new well, and the view starts from page one rather than keeping an
    /// old page index.
    /// </summary>
    public Task ReloadAsync(string wellName)
    {
        this.WellName = wellName;
        return grid.FirstPage(true);
    }

    /// <summary>
    /// Runs the dialog that belongs to a menu action: 2 confirms and deletes, 5 shows the audit
    /// trail, 7 renames the well test, and any other value opens the plain daily well test dialog.
    /// Except for History, the grid is reloaded afterwards, and any exception is reported as a
    /// notification instead of being thrown.
    /// </summary>
    public async Task ShowDialogAsync(DailyWellTest data, int menuAction, string title)
    {
        try
        {
            // Closes the right-click menu first so it does not stay open behind the dialog.
            ContextMenuService.Close();
            dynamic returnValue = null;
            // The delete command is sent only when the confirmation dialog returns true, so
            // closing or cancelling it deletes nothing.
            if (menuAction == 2)
            {
                returnValue = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(), new Radzen.DialogOptions
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                });
                if (returnValue == true)
                {
                    await Mediator.SendAsync(new DeleteDailyWellTestCommand
                    {
                        DailyWellTest = data
                    });

                    BrinotroNotificationService.NotifyItemDeleted();
                }
            }
            else if (menuAction == 5)
            {
                // The audit trail is looked up by the row Id together with the table name taken
                // from the type name, so renaming the DailyWellTest type changes which trail is
                // shown.
                await DialogService.OpenAsync<FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails.AuditTrailTable>(title, new Dictionary<string, object>
                {
                    { "Id", data.Id },
                    { "TableName", typeof(DailyWellTest).Name }
                }, new Radzen.DialogOptions
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                });
                // Returns before the reload because viewing history changes no data.
                return;
            }
            else if (menuAction == 7)
            {
                // The rename dialog gets the row and the action, and on true the command is built
                // from the row's WellName and DateUI.
                returnValue = await DialogService.OpenAsync<UpdateWellTestNameDialog>
             (title, parameters: new()
             {
                 { "Item", data },
                 { "MenuAction", menuAction }
             }, Constant.DialogOptions);
                if (returnValue == true)
                {
                    try
                    {
                        // Set while the command runs and reset in finally, so a failed command
                        // still clears the loading state before the outer catch reports it.
                        isLoading = true;
                        await Mediator.SendAsync(new UpdateWellTestNameCommand
                        {
                            WellName = data.WellName,
                            Date = (DateTimeOffset)data.DateUI
                        });
                        BrinotroNotificationService.NotifyItemUpdated();

                    }
                    finally
                    {
                        isLoading = false;

                    }
                }
            }
            else
            {
                // Covers View (3) and any other action value; the dialog result is not checked
                // because the grid is reloaded below in every case.
                returnValue = await DialogService.OpenAsync<DailyWellTestDialog>(title, parameters: new()
               {
                   { "Item", data },
                   { "MenuAction", menuAction }
               }, Constant.DialogOptions);
            }

            // Reload re-runs LoadDataAsync so the grid shows the effect of a delete, rename or
            // dialog edit.
            await grid.Reload();
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }
    /// <summary>
    /// Called by the grid whenever it needs a page. Skip and Top come from the grid's paging: with
    /// a page size of 500, the third page arrives as Skip 1000 and Top 500. The well name, test
    /// type and date range come from this component's state.
    /// </summary>
    private async Task LoadDataAsync(LoadDataArgs args)
    {
        try
        {
            isLoading = true;
            var wellTests = await Mediator.SendAsync(new DailyWellTestQuery
            {
                WellName = WellName,
                SortDescriptors = args.Sorts,
                FilterDescriptors = args.Filters,
                RawWellTestType = RawWellTestType,
                FromDate = DateRange?.Start,
                ToDate = DateRange?.End,
                Skip = args.Skip,
                Top = args.Top
            });

            // Count is every daily well test the query matches, not only this page's rows, so the
            // pager offers the further pages.
            count = (int)((CountedCollection<DailyWellTest>)wellTests.Data).TotalCount.GetValueOrDefault();
            // Null entries in the result are removed so the grid and RowRender never see a null
            // row.
            data = wellTests.Data.Where(x => x is not null).ToList();
            isLoading = false;
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }

    /// <summary>
    /// Reloads the whole parent management view, not just this grid, because validating a test can
    /// change data shown elsewhere in that view.
    /// </summary>
    private async Task ReloadAllGridAsync()
    {
        await WellTestValidationManagement.ReloadAsync();
    }

    /// <summary>
    /// Disposes the grid captured during rendering.
    /// </summary>
    public void Dispose()
    {
        grid.Dispose();
    }

    /// <summary>
    /// Builds the same tree a .razor file would compile to. The integer sequence numbers are fixed
    /// per call site so Blazor's diffing can match frames between renders; they must not be
    /// computed or reordered at runtime.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AntDesign.Layout>(0);
        builder.AddComponentParameter(1, "Style", "height:100%;");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(layoutBuilder =>
        {
            layoutBuilder.OpenComponent<AntDesign.Header>(3);
            layoutBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenElement(5, "div");
                headerBuilder.AddAttribute(6, "class", "row");
                headerBuilder.AddMarkupContent(7, "<div class=\"col-3\"><span>Extracted Well Test</span></div>");
                headerBuilder.OpenElement(8, "div");
                headerBuilder.AddAttribute(9, "class", "col-9 float-right align-items-center text-right");
                headerBuilder.OpenComponent<AntDesign.Space>(10);
                headerBuilder.AddComponentParameter(11, "Size", (OneOf<string, (string, string)>)"middle");
                headerBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(spaceBuilder =>
                {
                    spaceBuilder.OpenComponent<AntDesign.SpaceItem>(13);
                    spaceBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenComponent<RadzenLabel>(15);
                        itemBuilder.AddComponentParameter(16, "Text", "MPFM");
                        itemBuilder.CloseComponent();
                        itemBuilder.OpenComponent<RadzenSwitch>(17);
                        // The switch's value is true for PM, and its change handler flips the type
                        // and reloads instead of binding the value back.
                        itemBuilder.AddComponentParameter(18, "Value", RawWellTestType == RawWellTestTypeEnum.PM);
                        itemBuilder.AddComponentParameter(19, "Change", EventCallback.Factory.Create<bool>(this, ToggleMPFMAsync));
                        itemBuilder.CloseComponent();
                    }));
                    spaceBuilder.CloseComponent();
                    spaceBuilder.OpenComponent<AntDesign.SpaceItem>(20);
                    spaceBuilder.AddAttribute(21, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        // Only users passing the write policy see the Add button; others see
                        // nothing in this space item.
                        itemBuilder.OpenComponent<AuthorizeView>(22);
                        itemBuilder.AddComponentParameter(23, "Policy", "WellAllocation.ReadWrite");
                        itemBuilder.AddAttribute(24, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
                        {
                            authorizedBuilder.OpenComponent<AntDesign.Button>(25);
                            authorizedBuilder.AddComponentParameter(26, "Type", "primary");
                            authorizedBuilder.AddComponentParameter(27, "Size", "large");
                            authorizedBuilder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddNewAsync));
                            authorizedBuilder.AddAttribute(29, "ChildContent", (RenderFragment)(buttonBuilder =>
                            {
                                buttonBuilder.OpenComponent<AntDesign.Icon>(30);
                                buttonBuilder.AddComponentParameter(31, "Type", "plus-circle");
                                buttonBuilder.AddComponentParameter(32, "Theme", "outline");
                                buttonBuilder.AddComponentParameter(33, "Class", "anticon-big");
                                buttonBuilder.CloseComponent();
                                buttonBuilder.AddMarkupContent(34, "<span style=\"font-size: 18px; margin-left: 10px;\">Add</span>");
                            }));
                            authorizedBuilder.CloseComponent();
                        }));
                        itemBuilder.CloseComponent();
                    }));
                    spaceBuilder.CloseComponent();
                }));
                headerBuilder.CloseComponent();
                headerBuilder.CloseElement();
                headerBuilder.CloseElement();
            }));
            layoutBuilder.CloseComponent();
            layoutBuilder.OpenComponent<AntDesign.Content>(35);
            layoutBuilder.AddComponentParameter(36, "Style", "height:100%;");
            layoutBuilder.AddAttribute(37, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                // The grid loads through LoadData, so Data and Count here are simply the latest
                // results of LoadDataAsync, passed back on each render.
                contentBuilder.OpenComponent<RadzenDataGrid<DailyWellTest>>(38);
                contentBuilder.AddComponentParameter(39, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
                contentBuilder.AddComponentParameter(40, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
                contentBuilder.AddComponentParameter(41, "Data", data);
                contentBuilder.AddComponentParameter(42, "class", "rz-grid-table-small");
                contentBuilder.AddComponentParameter(43, "KeyProperty", "Id");
                contentBuilder.AddComponentParameter(44, "Count", count);
                contentBuilder.AddComponentParameter(45, "IsLoading", isLoading);
                contentBuilder.AddComponentParameter(46, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                contentBuilder.AddComponentParameter(47, "AllowSorting", true);
                contentBuilder.AddComponentParameter(48, "AllowFiltering", false);
                contentBuilder.AddComponentParameter(49, "ColumnWidth", "200px");
                contentBuilder.AddComponentParameter(50, "AllowColumnResize", true);
                contentBuilder.AddComponentParameter(51, "AllowMultiColumnSorting", true);
                contentBuilder.AddComponentParameter(52, "ShowMultiColumnSortingIndex", true);
                contentBuilder.AddComponentParameter(53, "AllowAlternatingRows", false);
                contentBuilder.AddComponentParameter(54, "Responsive", true);
                contentBuilder.AddComponentParameter(55, "Density", Density.Compact);
                contentBuilder.AddComponentParameter(56, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<DailyWellTest>>(this, new Func<DataGridCellMouseEventArgs<DailyWellTest>, Task>(OnCellContextMenu)));
                contentBuilder.AddComponentParameter(57, "AllowVirtualization", false);
                contentBuilder.AddComponentParameter(58, "AllowPaging", true);
                // Each request to LoadDataAsync asks for at most 500 rows.
                contentBuilder.AddComponentParameter(59, "PageSize", 500);
                contentBuilder.AddComponentParameter(60, "RowRender", new Action<RowRenderEventArgs<DailyWellTest>>(RowRender));
                contentBuilder.AddAttribute(61, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
                {
                    emptyBuilder.OpenElement(62, "div");
                    emptyBuilder.AddAttribute(63, "class", "row h-100 vw-100");
                    // Right-clicking the empty area calls the context menu with plain mouse
                    // arguments, so no row is attached and only Refresh stays visible. The
                    // prevent-default attribute below stops the browser's own menu from opening.
                    emptyBuilder.AddAttribute(64, "oncontextmenu", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnCellContextMenu));
                    Microsoft.AspNetCore.Components.Web.WebRenderTreeBuilderExtensions.AddEventPreventDefaultAttribute(emptyBuilder, 65, "oncontextmenu", true);
                    emptyBuilder.AddMarkupContent(66, "<p class=\"no-record-to-display\">No records to display.</p>");
                    emptyBuilder.CloseElement();
                }));
                contentBuilder.AddAttribute(67, "Columns", (RenderFragment)(columnsBuilder =>
                {
                    // The Confidence column, headed with a percent sign, is added only for MPFM
                    // data; for PM the grid shows just the shared well test columns.
                    if (RawWellTestType != RawWellTestTypeEnum.PM)
                    {
                        columnsBuilder.OpenComponent<RadzenDataGridColumn<DailyWellTest>>(68);
                        columnsBuilder.AddComponentParameter(69, "CssClass", "center-grid-content");
                        columnsBuilder.AddComponentParameter(70, "HeaderCssClass", "center-grid-title");
                        columnsBuilder.AddComponentParameter(71, "Property", "ExtractionAccuracy");
                        columnsBuilder.AddComponentParameter(72, "Title", StringLocalizer["Confidence"].Value);
                        columnsBuilder.AddComponentParameter(73, "Width", "100px");
                        columnsBuilder.AddAttribute(74, "HeaderTemplate", (RenderFragment)(headerTemplateBuilder =>
                        {
                            headerTemplateBuilder.AddContent(75, StringLocalizer["Confidence"].Value);
                            headerTemplateBuilder.AddMarkupContent(76, " <br> %");
                        }));
                        columnsBuilder.CloseComponent();
                    }
                    // Adds the common well test columns, with start and end times hidden for daily
                    // tests.
                    columnsBuilder.OpenComponent<WellTestColumns<DailyWellTest>>(77);
                    columnsBuilder.AddComponentParameter(78, "ShowStartEnd", false);
                    columnsBuilder.CloseComponent();
                }));
                // Keying the grid by Id makes Blazor replace the grid with a new instance when Id
                // changes, rather than reusing the old one and its paging state.
                contentBuilder.SetKey(Id);
                // Stores the rendered grid instance so reloads, paging and Dispose can call into
                // it.
                contentBuilder.AddComponentReferenceCapture(79, value => grid = (RadzenDataGrid<DailyWellTest>)value);
                contentBuilder.CloseComponent();
            }));
            layoutBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    [Parameter]
    public DateTime? Date { get; set; }

    [Inject]
    private ICommonHelper CommonHelper { get; set; }
    private string FormatTimeOfDay(object value)
    {
        return CommonHelper.FormatTimeOfString(value);
    }
    /// <summary>
    /// Switches between MPFM and PM and reloads, which also adds or removes the Confidence column
    /// on the next render.
    /// </summary>
    private async Task ToggleMPFMAsync()
    {
        RawWellTestType = RawWellTestType == RawWellTestTypeEnum.PM ? RawWellTestTypeEnum.MPFM : RawWellTestTypeEnum.PM;
        await grid.Reload();
    }
    /// <summary>
    /// Opens the raw well test dialog on a new record dated today, with start, end and date all set
    /// to midnight of the local date and the current test type. On true, the same object that was
    /// passed to the dialog is sent as an upsert, so whatever the dialog set on it is saved. The
    /// grid reloads whether or not anything was saved.
    /// </summary>
    private async Task AddNewAsync()
    {
        try
        {
            ContextMenuService.Close();
            var data = new DailyRawWellTest
            {
                Date = DateTime.Now.Date,
                TestStartDate = DateTime.Now.Date,
                TestEndDate = DateTime.Now.Date,
                RawWellTestType = RawWellTestType
            };

            var returnValue = await DialogService.OpenAsync<DailyRawWellTestDialog>
                ("Add new", new()
                {
                    { "Item", data },
                    { "MenuAction", (int)MenuActionEnum.Add }
                }, Constant.DialogOptions);
            if (returnValue == true)
            {
                try
                {
                    isLoading = true;
                    // Both branches send the same upsert command; the Id only decides whether the
                    // user is told the item was updated or created.
                    if (data.AsIEntity().Id > 0)
                    {
                        await Mediator.SendAsync(new UpsertDailyRawWellTestCommand
                        {
                            DailyRawWellTest = data
                        });
                        BrinotroNotificationService.NotifyItemUpdated();

                    }
                    else
                    {
                        await Mediator.SendAsync(new UpsertDailyRawWellTestCommand
                        {
                            DailyRawWellTest = data
                        });
                        BrinotroNotificationService.NotifyItemCreated();

                    }
                }

                finally
                {
                    isLoading = false;

                }
            }
            // Runs after a cancelled dialog as well as a saved one.
            await grid.Reload();
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }

    #region Context Menu

    /// <summary>
    /// When false, a reduced menu with only View, Refresh and History is shown regardless of
    /// canWrite.
    /// </summary>
    private bool isEditable = true;
    private async Task OnCellContextMenu(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
    {
        // True only when the click came from a grid cell whose row has a non-zero Id; clicks on
        // the empty template carry plain mouse arguments and give false.
        var hasRowData = args is DataGridCellMouseEventArgs<DailyWellTest> data && data.Data.Id != 0;
        // The reduced menu's click handler casts args at click time; for an empty-area click the
        // cast gives null, which only the Refresh item, needing no row, can reach.
        if (!isEditable)
        {
            ContextMenuService.Open(args, (ds) => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                menuBuilder.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, new Func<MenuItemEventArgs, Task>(e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<DailyWellTest>, e))));
                menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<RadzenMenuItem>(3);
                    itemsBuilder.AddComponentParameter(4, "Text", "View ...");
                    itemsBuilder.AddComponentParameter(5, "Value", 3);
                    itemsBuilder.AddComponentParameter(6, "Icon", "launch");
                    itemsBuilder.AddComponentParameter(7, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                    itemsBuilder.OpenComponent<RadzenMenuItem>(8);
                    itemsBuilder.AddComponentParameter(9, "Text", "Refresh");
                    itemsBuilder.AddComponentParameter(10, "Value", 4);
                    itemsBuilder.AddComponentParameter(11, "Icon", "refresh");
                    itemsBuilder.CloseComponent();
                    itemsBuilder.OpenComponent<RadzenMenuItem>(12);
                    itemsBuilder.AddComponentParameter(13, "Text", "History...");
                    itemsBuilder.AddComponentParameter(14, "Value", 5);
                    itemsBuilder.AddComponentParameter(15, "Icon", "history");
                    itemsBuilder.AddComponentParameter(16, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                }));
                menuBuilder.CloseComponent();
            });
        }
        else
        {
            // Null when the menu was opened from the empty area, so only the row-independent
            // Refresh item is visible there.
            var arg = args as DataGridCellMouseEventArgs<DailyWellTest>;
            ContextMenuService.Open(args, (ds) => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                menuBuilder.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, new Func<MenuItemEventArgs, Task>(e => OnMenuItemClickAsync(arg, e))));
                menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Validate and Delete are left out of the menu entirely for users without
                    // write rights, rather than just hidden.
                    if (canWrite)
                    {
                        itemsBuilder.OpenComponent<RadzenMenuItem>(6);
                        itemsBuilder.AddComponentParameter(7, "Text", "Validate ...");
                        itemsBuilder.AddComponentParameter(8, "Value", 6);
                        itemsBuilder.AddComponentParameter(9, "Icon", "assessment");
                        itemsBuilder.AddComponentParameter(10, "Visible", hasRowData);
                        itemsBuilder.CloseComponent();
                        itemsBuilder.OpenComponent<RadzenMenuItem>(11);
                        itemsBuilder.AddComponentParameter(12, "Text", "Delete ...");
                        itemsBuilder.AddComponentParameter(13, "Value", 2);
                        itemsBuilder.AddComponentParameter(14, "Icon", "delete");
                        itemsBuilder.AddComponentParameter(15, "Visible", hasRowData);
                        itemsBuilder.CloseComponent();
                    }
                    itemsBuilder.OpenComponent<RadzenMenuItem>(16);
                    itemsBuilder.AddComponentParameter(17, "Text", "View ...");
                    itemsBuilder.AddComponentParameter(18, "Value", 3);
                    itemsBuilder.AddComponentParameter(19, "Icon", "launch");
                    itemsBuilder.AddComponentParameter(20, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                    itemsBuilder.OpenComponent<RadzenMenuItem>(21);
                    itemsBuilder.AddComponentParameter(22, "Text", "Refresh");
                    itemsBuilder.AddComponentParameter(23, "Value", 4);
                    itemsBuilder.AddComponentParameter(24, "Icon", "refresh");
                    itemsBuilder.CloseComponent();
                    itemsBuilder.OpenComponent<RadzenMenuItem>(25);
                    itemsBuilder.AddComponentParameter(26, "Text", "History...");
                    itemsBuilder.AddComponentParameter(27, "Value", 5);
                    itemsBuilder.AddComponentParameter(28, "Icon", "history");
                    itemsBuilder.AddComponentParameter(29, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                }));
                menuBuilder.CloseComponent();
            });
        }
    }

    /// <summary>
    /// Rows whose status is FINAL get a light green background; every other row inherits the normal
    /// background.
    /// </summary>
    private void RowRender(RowRenderEventArgs<DailyWellTest> args)
    {
        var backgroundColor = args.Data.Status == StatusEnum.FINAL ? "lightgreen" : "inherit";
        args.Attributes.Add("style", "background-color: " + backgroundColor + ";");
    }

    /// <summary>
    /// Maps a menu item's numeric value to its action: 2, 3 and 5 go through ShowDialogAsync with a
    /// title, 4 only reloads the grid, and 6 opens validation. Any other value does nothing.
    /// </summary>
    private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<DailyWellTest> args, MenuItemEventArgs e)
    {
        var data = (int)e.Value;
        if (data == 2)
        {
            await ShowDialogAsync(args.Data, data, "Delete");
        }
        else if (data == 3)
        {
            await ShowDialogAsync(args.Data, data, "View");
        }
        else if (data == 5)
        {
            await ShowDialogAsync(args.Data, data, "History");
        }
        else if (data == 4)
        {
            await grid.Reload();
        }
        else if (data == 6)
        {
            // The validation grid receives the row's well, test name, date and Id plus the current
            // test type, with IsCalculateWellTest set to true.
            var parameters = new Dictionary<string, object>();
            parameters["WellName"] = args.Data.WellName;
            parameters["WellTestName"] = args.Data.WellTestName;
            parameters["Date"] = args.Data.DateUI;
            parameters["IsCalculateWellTest"] = true;
            parameters["RawWellTestType"] = RawWellTestType;
            parameters["DailyWellTestId"] = args.Data.Id;
            await DialogService.OpenAsync<DailyRawWellTestDataGrid>("Well Test Validation", parameters,
                new Radzen.DialogOptions()
                {
                    CssClass = "fullscreen-dialog-content",
                    Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;",
                    Resizable = false,
                    Draggable = false,
                    ShowClose = true,
                    ShowTitle = true,
                    CloseDialogOnOverlayClick = true
                });
            // Runs once the full-screen validation dialog has been closed, and refreshes the
            // parent view instead of only this grid.
            await ReloadAllGridAsync();
        }
    }
    #endregion
}
