/*
 * Shows gas deferment details in a paged, sortable and filterable Radzen data grid that is built
 * in code rather than markup. The grid calls LoadDataAsync for each page; it opens a service
 * scope, optionally narrows the query by GasDefermentDetailFilter, applies the grid's filters,
 * paging and sorts, and stores the page and the total count. A right-click on a cell or on the
 * empty message opens a context menu whose item values 0 to 4 pass through OnMenuItemClickAsync to
 * ShowDialogAsync or a reload. ShowDialogAsync confirms or edits, then deletes, updates or inserts
 * in a fresh scope and reloads the grid. The Add, Edit and Delete items are built only when
 * canWrite, which is set once in OnInitializedAsync.
 */
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;

using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using Microsoft.Extensions.DependencyInjection;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class GasDefermentDetailGrid : ComponentBase
{
    private readonly Menu menu;
    private readonly string search;

    /// <summary>
    /// Passed to the grid's IsLoading attribute. It is true while a page loads or a save runs, and
    /// finally blocks clear it on both success and failure.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the first
    /// render. ReloadAsync, ShowDialogAsync and the Refresh item all dereference it.
    /// </summary>
    private RadzenDataGrid<GasDefermentDetail> grid;
    /// <summary>
    /// Holds the page from the last successful LoadDataAsync and is null before the first load. A
    /// failed load keeps the previous page.
    /// </summary>
    private IEnumerable<GasDefermentDetail> items;
    /// <summary>
    /// An exact, case-sensitive "Open" or "Closed" narrows the query by Status. Any other value,
    /// null included, shows every status. Setting it does not reload by itself, so call ReloadAsync
    /// afterwards.
    /// </summary>
    public string GasDefermentDetailFilter { get; set; }

    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject] private DialogService DialogService { get; set; }
    [Inject] private ContextMenuService ContextMenuService { get; set; }
    [Inject] private IStringLocalizer<ResourceFiles.Resource> stringLocalizer { get; set; }
    [Inject] private Microsoft.AspNetCore.Authorization.IAuthorizationService AuthorizationService { get; set; }
    [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }
    /// <summary>
    /// Gates the Add, Edit and Delete menu items. Because it is computed only once, a permission
    /// change during the component's lifetime is not picked up.
    /// </summary>
    private bool canWrite;

    protected override async Task OnInitializedAsync()
    {
        // Checked once here: an AuthorizeView inside the context menu checks again on every
        // render of the menu and so re-renders it without end.
        canWrite = (await AuthorizationService.AuthorizeAsync((await AuthenticationState).User, "Deferment.ReadWrite")).Succeeded;
    }


    /// <summary>
    /// Bound to the grid's Count attribute. It is left unchanged when a load fails.
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// FirstPage(true) jumps to page one and forces the grid to invoke LoadDataAsync again. A new
    /// filter is applied from the first page, not from a page that may no longer exist.
    /// </summary>
    public Task ReloadAsync()
    {
        return grid.FirstPage(true);
    }

    /// <summary>
    /// Action 2 asks for confirmation and then deletes. Every other action (0 add, 1 edit, 3 view)
    /// opens GasDefermentDetailDialog with data as Item, and that same object is saved when the
    /// dialog returns true.
    /// </summary>
    public async Task ShowDialogAsync(GasDefermentDetail data, int menuAction, string title)
    {
        // Closes the context menu first so it does not stay open behind the dialog.
        ContextMenuService.Close();
        if (menuAction == 2)
        {
            var resultView = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(),
                new Radzen.DialogOptions{
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
            });
            // The dialog result is compared with true, so closing or cancelling the dialog yields
            // a non-true result and skips the delete.
            if (resultView == true)
            {
                try
                {
                    // Each delete or save gets its own service scope, so the unit of work is
                    // disposed as soon as the operation ends.
                    using (var serviceScope = ServiceProvider.CreateScope())
                    {
                        await GetGenericService(serviceScope).DeleteAsync(data);
                        BrinotroNotificationService.NotifyItemDeleted();
                    }
                }
                catch (Exception ex)
                {
                    BrinotroNotificationService.NotifyException(ex);
                }
            }
        }
        else
        {
            var result = await DialogService.OpenAsync<GasDefermentDetailDialog>(title,
                new Dictionary<string, object>() {  { "Item", data }, { "MenuAction", menuAction } }, Shared.Constants.Constant.DialogOptions);
            if (result == true)
            {
                try
                {
                    using (var serviceScope = ServiceProvider.CreateScope())
                    {
                        var service = GetGenericService(serviceScope);
                        // The Id chooses between update and insert. The Add item passes a new
                        // object, which normally has Id 0 and is inserted. A loaded row with, say,
                        // Id 57 goes to UpdateAsync(data, 57).
                        if (data.Id > 0)
                        {
                            isLoading = true;
                            await service.UpdateAsync(data, data.Id);
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                        else
                        {
                            isLoading = true;
                            await service.InsertAsync(data);
                            BrinotroNotificationService.NotifyItemCreated();
                        }
                    }

                }
                catch (Exception ex)
                {
                    // A failed save is only reported. The grid is still reloaded below, so it
                    // shows what the server actually holds.
                    BrinotroNotificationService.NotifyException(ex);
                }
                finally
                {
                    isLoading = false;
                }
            }
        }

        // Runs on every path, including cancelled dialogs, View and failed operations, so the
        // visible page always reflects the server afterwards.
        await grid.Reload();
    }

    /// <summary>
    /// Resolves the unit-of-work generic service from the given scope and returns it through its
    /// IGenericService interface. GetRequiredService throws if the service is not registered.
    /// </summary>
    private Brinotro.Core.Domain.Services.IGenericService<GasDefermentDetail> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<GasDefermentDetail, ICentralizedDatabaseSystemUnitOfWork>>();
    }

    private async Task LoadDataAsync(LoadDataArgs args)
    {
        // isLoading and the results are only applied to the grid by StateHasChanged at the end. If
        // the query throws, the error is reported and isLoading is cleared before the refresh.
        isLoading = true;
        try
        {
            using (var serviceScope = ServiceProvider.CreateScope())
            {
                // Get() returns a query that is not yet executed, so the status filter, ordering
                // and grid arguments below are composed before any data is fetched.
                var source = GetGenericService(serviceScope).Get();

                if (GasDefermentDetailFilter == "Open")
                {
                    source = source.Where(x => x.Status == DefermentDetailStatus.Open);
                }
                else if(GasDefermentDetailFilter == "Closed")
                {
                    source = source.Where(x => x.Status == DefermentDetailStatus.Closed);
                }
                    // Ordering by StartDate comes first, and AppendQuery then adds the grid's
                    // filters, Skip and Top, and sorts. With PageSize 60, page 3 gives Skip 120
                    // and Top 60. The cast below requires the returned collection to be a
                    // CountedCollection; otherwise it throws and the catch reports it.
                    var result = await source.OrderBy(x => x.StartDate)
                                         .AppendQuery(args.Filters, args.Skip, args.Top, args.Sorts).ToCollectionAsync(true);
                // Count drives the pager. It is the server-side total, not only this page's rows.
                Count = (int)((CountedCollection<GasDefermentDetail>)result).TotalCount.GetValueOrDefault();
                // Items and Count are replaced only here, on success. If the query fails, the grid
                // keeps showing the previous page and total.
                items = result;
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
        finally
        {
            isLoading = false;
        }

        // Runs after the finally block, so the cleared isLoading flag and the new data reach the
        // grid in a single refresh.
        StateHasChanged();
    }

    /// <summary>
    /// The render tree is written by hand, so each sequence number must stay constant for its
    /// position or Blazor's diffing will mismatch elements between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row h-100");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col h-100");
        builder.OpenComponent<RadzenDataGrid<GasDefermentDetail>>(4);
        builder.AddAttribute(5, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
        builder.AddAttribute(6, "IsLoading", isLoading);
        builder.AddAttribute(7, "Count", Count);
        builder.AddAttribute(8, "Data", items);
        // The grid invokes this callback on first render and whenever paging, sorting or filtering
        // changes.
        builder.AddAttribute(9, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, new Func<LoadDataArgs, Task>(LoadDataAsync)));
        builder.AddAttribute(10, "FilterCaseSensitivity", Radzen.FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(11, "AllowSorting", true);
        builder.AddAttribute(12, "AllowFiltering", true);
        builder.AddAttribute(13, "AllowColumnPicking", true);
        builder.AddAttribute(14, "FilterMode", Radzen.FilterMode.SimpleWithMenu);
        builder.AddAttribute(15, "ColumnWidth", "200px");
        builder.AddAttribute(16, "AllowGrouping", true);
        builder.AddAttribute(17, "AllowColumnResize", true);
        // The cell event arrives as DataGridCellMouseEventArgs, a MouseEventArgs subtype.
        // OnCellContextMenu uses that type test to tell row clicks from clicks on the empty
        // message.
        builder.AddAttribute(18, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<GasDefermentDetail>>(this, new Action<DataGridCellMouseEventArgs<GasDefermentDetail>>(OnCellContextMenu)));
        builder.AddAttribute(19, "AllowMultiColumnSorting", true);
        builder.AddAttribute(20, "ShowMultiColumnSortingIndex", true);
        builder.AddAttribute(21, "AllowPaging", true);
        // Sets the Top value each LoadDataAsync call receives.
        builder.AddAttribute(22, "PageSize", 60);
        builder.AddAttribute(23, "Columns", (RenderFragment)BuildColumns);
        // An empty grid has no data cell: the menu opens from the empty message (Add and Refresh).
        builder.AddAttribute(23, "EmptyTemplate", (RenderFragment)(empty =>
        {
            empty.OpenElement(0, "div");
            // A plain MouseEventArgs reaches OnCellContextMenu here, so hasRowData is false and
            // only Add and Refresh are shown.
            empty.AddAttribute(1, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, OnCellContextMenu));
            // Suppresses the browser's own context menu so only the Radzen menu appears.
            empty.AddEventPreventDefaultAttribute(2, "oncontextmenu", true);
            empty.AddMarkupContent(3, "<p class=\"no-record-to-display\">No records to display.</p>");
            empty.CloseElement();
        }));
        // Stores the rendered grid instance in the grid field; it is assigned only once rendering
        // has produced the component.
        builder.AddComponentReferenceCapture(24, component => grid = (RadzenDataGrid<GasDefermentDetail>)component);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Columns appear in call order. Each call's index becomes the region sequence, so indexes must
    /// stay unique and stable.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder builder)
    {
        BuildColumn(builder, 0, "No", "No", "150px");
        BuildColumn(builder, 1, "Reporting", "Reporting", "150px");
        BuildColumn(builder, 2, "Field", "Field", "120px");
        // centered false leaves cell content without the center-grid-content class. The header
        // markup is inserted as raw HTML.
        BuildColumn(builder, 3, "Facility_Platform", "Facility Platform", "150px", centered: false,
            header: "<div>Facility /<br>Platform</div>");
        BuildColumn(builder, 4, "DowntimeCategory", "Downtime Category", "110px",
            header: "<div>Downtime<br>Category</div>",
            template: item => (string)stringLocalizer[item.DowntimeCategory.ToString()]);
        BuildColumn(builder, 5, "StartDate", "Start Date", "100px",
            header: "<div>Start<br>Date</div>",
            template: item => $"{item.StartDateUI:d}");
        BuildColumn(builder, 6, "EndDate", "End Date", "100px",
            header: "<div>End<br>Date</div>",
            template: item => $"{item.EndDateUI:d}");
        BuildColumn(builder, 7, "PrimaryCause", "Primmary Cause", "100px",
            header: "<div>Primary<br>Cause</div>",
            template: item => (string)stringLocalizer[item.PrimaryCause.ToString()]);
        BuildColumn(builder, 8, "SecondaryCause", "Secondary Cause", "150px", centered: false,
            header: "<div>Secondary<br>Cause</div>",
            template: item => (string)stringLocalizer[item.SecondaryCause.ToString()],
            type: typeof(DefermentDetailSecondaryCauseUI));
        BuildColumn(builder, 9, "CumulativeVolume_kb", "Cumulative Volume", "110px",
            header: "<div>Cum Volume<br>(MMscf)</div>");
        BuildColumn(builder, 10, "AnnualizedLoss_MMscfd", "Annualized Loss", "110px",
            header: "<div>Annualized Loss<br>(MMscf/d)</div>");
        BuildColumn(builder, 11, "DowntimeType", "Downtime Type", "100px", centered: false,
            header: "<div>Downtime<br>Type</div>",
            template: item => (string)stringLocalizer[item.DowntimeType.ToString()],
            type: typeof(DefermentDetailDowntimeTypeUI));
        BuildColumn(builder, 12, "ProblemStatement_Remark", "Problem Statement", "200px", centered: false,
            header: "<div>Problem Statement /<br>Remark</div>");
        BuildColumn(builder, 13, "WayForwardDescription", "Way Forward Description", "200px", centered: false,
            header: "<div>Way Forward<br>Description</div>");
        BuildColumn(builder, 14, "Status", "Status", "100px",
            template: item => (string)stringLocalizer[item.Status.ToString()]);
        BuildColumn(builder, 15, "HLCapacity", "HL Capacity", "100px",
            header: "<div>HL<br>Capacity</div>");
        BuildColumn(builder, 16, "LYCapacity", "LY Capacity", "100px",
            header: "<div>LY<br>Capacity</div>");
        BuildColumn(builder, 17, "BUCapacity", "BU Capacity", "100px",
            header: "<div>BU<br>Capacity</div>");
        BuildColumn(builder, 18, "MonthlyLoss_MMscfd", "Monthly loss ", "120px",
            header: "<div>Monthly loss<br>(MMscfd)</div>");
        BuildColumn(builder, 19, "HL_Loss_MMscfd", "HL Loss (MMscfd)", "100px",
            header: "<div>HL Loss<br>(MMscfd)</div>");
        BuildColumn(builder, 20, "LY_Loss_MMscfd", "LY Loss (MMscfd)", "100px",
            header: "<div>LY Loss<br>(MMscfd)</div>");
        BuildColumn(builder, 21, "BU_Loss_MMscfd", "BU Loss (MMscfd)", "100px",
            header: "<div>BU Loss<br>(MMscfd)</div>");
        BuildColumn(builder, 22, "Month", "Month", "100px");
        BuildColumn(builder, 23, "Year", "Year", "100px");
        BuildColumn(builder, 24, "DurationDay", "Duration (day)", "100px",
            header: "<div>Duration<br>(day)</div>",
            template: item => Math.Round((decimal)item.DurationDay.GetValueOrDefault(), 2));
        BuildColumn(builder, 25, "TotalDays", "Total Days", "100px",
            header: "<div>Total<br>Days</div>");
    }

    /// <summary>
    /// OpenRegion gives each column its own sequence space, so the fixed inner numbers 0 to 8 do
    /// not collide across columns. Optional attributes that are not supplied are omitted, leaving
    /// the Radzen defaults.
    /// </summary>
    private static void BuildColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width,
        bool centered = true, string header = null, Func<GasDefermentDetail, object> template = null, Type type = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenDataGridColumn<GasDefermentDetail>>(0);
        if (centered)
        {
            builder.AddAttribute(1, "CssClass", "center-grid-content");
        }
        builder.AddAttribute(2, "HeaderCssClass", "center-grid-title");
        if (type != null)
        {
            builder.AddAttribute(3, "Type", type);
        }
        builder.AddAttribute(4, "Property", property);
        builder.AddAttribute(5, "Title", title);
        builder.AddAttribute(6, "Width", width);
        if (header != null)
        {
            builder.AddAttribute(7, "HeaderTemplate", (RenderFragment)(headerBuilder => headerBuilder.AddMarkupContent(0, header)));
        }
        if (template != null)
        {
            // Wraps the per-row function in a RenderFragment<GasDefermentDetail>. Its returned
            // object is added as text content.
            builder.AddAttribute(8, "Template", (RenderFragment<GasDefermentDetail>)(item => itemBuilder => itemBuilder.AddContent(0, template(item))));
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void OnCellContextMenu(MouseEventArgs args)
    {
        // Writes the serialized event arguments to console output on every right-click.
        Console.WriteLine(JsonSerializer.Serialize(args));
        // True only for clicks on a data cell; clicks on the empty-template message give false.
        var hasRowData = args is DataGridCellMouseEventArgs<GasDefermentDetail>;

        ContextMenuService.Open(args, ds => builder =>
        {
            builder.OpenComponent<RadzenMenu>(0);
            // args as the cell type is null when the menu was opened from the empty message. Only
            // Add and Refresh are visible then, and neither reads args.Data.
            builder.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this,
                e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments.GasDefermentDetail>, e)));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(menuBuilder =>
            {
                if (canWrite)
                {
                    var authorizedBuilder = menuBuilder;
                    BuildMenuItem(authorizedBuilder, 0, "Add", 0, "note_add");
                    // hasRowData hides Edit, Delete and View when there is no row to act on.
                    BuildMenuItem(authorizedBuilder, 1, "Edit ...", 1, "description", hasRowData);
                    BuildMenuItem(authorizedBuilder, 2, "Delete ...", 2, "delete", hasRowData);
                }
                BuildMenuItem(menuBuilder, 3, "View ...", 3, "launch", hasRowData);
                BuildMenuItem(menuBuilder, 4, "Refresh", 4, "refresh");
            }));
            builder.CloseComponent();
        });
    }

    /// <summary>
    /// A visible value of null leaves the item at Radzen's default visibility, which Add and
    /// Refresh rely on. The int value is what OnMenuItemClickAsync switches on.
    /// </summary>
    private static void BuildMenuItem(RenderTreeBuilder builder, int sequence, string text, int value, string icon, bool? visible = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenMenuItem>(0);
        builder.AddAttribute(1, "Text", text);
        builder.AddAttribute(2, "Value", value);
        builder.AddAttribute(3, "Icon", icon);
        if (visible.HasValue)
        {
            builder.AddAttribute(4, "Visible", visible.Value);
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments.GasDefermentDetail> args, MenuItemEventArgs e)
    {

        // The cast works because BuildMenuItem always stores an int as Value.
        int selectedValue = (int)e.Value;

        if (selectedValue == 0)
        {
            // Add passes a new empty object, so ShowDialogAsync takes the insert branch after the
            // dialog.
            await ShowDialogAsync(
                new CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments.GasDefermentDetail() { }, selectedValue, "Add");
        }
        else if (selectedValue == 1)
        {
            await ShowDialogAsync(args.Data, selectedValue, "Edit");
        }
        else if (selectedValue == 2)
        {
            await ShowDialogAsync(args.Data, selectedValue, "Delete");
        }
        else if (selectedValue == 3)
        {
            await ShowDialogAsync(args.Data, selectedValue, "View");
        }
        else if (selectedValue == 4)
        {
            // Refresh reloads with the grid's current settings, unlike ReloadAsync, which returns
            // to the first page. Values outside 0 to 4 do nothing.
            await grid.Reload();
        }
    }
}
