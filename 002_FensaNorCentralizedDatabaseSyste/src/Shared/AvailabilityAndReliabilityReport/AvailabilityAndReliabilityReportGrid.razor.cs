/*
 * Shows daily availability and reliability records in a paged, filterable Radzen grid and lets the
 * user add, edit, view or delete them from a right-click menu. The render tree is built by hand,
 * and the grid calls LoadDataAsync for each page it needs. LoadDataAsync queries the generic
 * service in a fresh DI scope, narrows the query by the shared Filter's date range, and stores
 * items and Count for the next render. A right-click on a cell or on the empty placeholder opens
 * the menu, whose items are shown according to the write permission read once in
 * OnInitializedAsync. A chosen action goes through OnMenuItemClickAsync to ShowDialogAsync, which
 * confirms or edits, saves and then reloads the grid captured during rendering.
 */
using System.Globalization;
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.DependencyInjection;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Radzen;
using Radzen.Blazor;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport
{
    public class AvailabilityAndReliabilityReportGrid : ComponentBase
    {
        private readonly Menu menu;
		private readonly string search;

        [Inject] private IServiceProvider ServiceProvider { get; set; }
		[Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
	    [Inject] private DialogService DialogService { get; set; }
        [Inject] private ContextMenuService ContextMenuService { get; set; }
		[Inject] private IStringLocalizer<Resource> stringLocalizer { get; set; }
        [Inject] private NavigationManager navigationManager { get; set; }
        [Inject] private IAuthorizationService AuthorizationService { get; set; }
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }

        /// <summary>
        /// Passed to the grid's IsLoading parameter on each render; loads and saves set it, and
        /// their finally blocks clear it.
        /// </summary>
        private bool isLoading;
        private bool canWrite;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree and null until the first render, so
        /// ReloadAsync, the reload in ShowDialogAsync and the Refresh menu item all need the
        /// component to have rendered.
        /// </summary>
        private RadzenDataGrid<DailyAvailabilityAndReliability> grid;
        /// <summary>
        /// Total number of matching rows across all pages, not the page size; the grid's pager uses
        /// it together with items.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Holds only the rows of the current page and is replaced on each successful load; if a
        /// load fails, the previous page stays.
        /// </summary>
        private IEnumerable<DailyAvailabilityAndReliability> items;

        public CommonFilter Filter { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Created before the first load, because LoadDataAsync reads Filter.DateRange on every
            // call.
            Filter = new CommonFilter(navigationManager);
            // Checked once here: an AuthorizeView inside the context menu checks again on every
            // render of the menu and so re-renders it without end.
            canWrite = (await AuthorizationService.AuthorizeAsync((await AuthenticationState).User, "AvailabilityAndReliability.ReadWrite")).Succeeded;
        }

        /// <summary>
        /// Jumps back to the first page and, with true, forces the grid to call LoadDataAsync again
        /// even if it is already on page one.
        /// </summary>
        public Task ReloadAsync() => grid.FirstPage(true);

        public async Task ShowDialogAsync(DailyAvailabilityAndReliability data, int menuAction, string title)
        {
            // The context menu is closed first so that it does not stay open behind the dialog.
            ContextMenuService.Close();

            // Delete opens a plain confirmation dialog with no parameters, and only a result of
            // true deletes the row; a dialog that is cancelled or closed returns something else
            // and nothing is deleted.
            if (menuAction == (int)Constant.MenuAction.Delete)
            {
                var result = await DialogService.OpenAsync<GenericConfirmationDialog>(
                    title,
                    new Dictionary<string, object>(),
                    new Radzen.DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                if (result == true)
                {
                    try
                    {
                        // Each operation gets its own scope, so the service and whatever it
                        // resolves live only for this call; the using disposes the scope at the
                        // end of the try block.
                        using var scope = ServiceProvider.CreateScope();
                        var availabilityAndReliabilityReportService = GetGenericService(scope);
                        await availabilityAndReliabilityReportService.DeleteAsync(data);
                        BrinotroNotificationService.NotifyItemDeleted();
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
            }
            else
            {
                // Every action other than Delete comes here, with MenuAction passed along so the
                // one dialog serves Add, Edit and View; only a result of true leads to a save.
                var result = await DialogService.OpenAsync<AvailabilityAndReliabilityReportDialog>(
                    title,
                    new Dictionary<string, object>
                    {
                        { nameof(AvailabilityAndReliabilityReportDialog.Item), data},
                        { nameof(AvailabilityAndReliabilityReportDialog.MenuAction), menuAction }
                    },
                    Constant.DialogOptions);

                if (result == true)
                {
                    try
                    {
                        using var scope = ServiceProvider.CreateScope();
                        var availabilityAndReliabilityReportService = GetGenericService(scope);

                        // An Id above zero is treated as an existing row and updated by that Id;
                        // any other Id inserts the row, which is the path for the record created
                        // by Add.
                        if (data.Id > 0)
                        {
                            isLoading = true;

                            await availabilityAndReliabilityReportService.UpdateAsync(data, data.Id);
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                        else
                        {
                            isLoading = true;

                            await availabilityAndReliabilityReportService.InsertAsync(data);
                            BrinotroNotificationService.NotifyItemCreated();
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
                }
            }

            // Runs on every path, whether the dialog was confirmed or dismissed and whether the
            // save succeeded or threw, so the grid is reloaded from the store each time.
            await grid.Reload();
        }

        /// <summary>
        /// Resolves the unit-of-work generic service from the given scope; GetRequiredService
        /// throws if it is not registered, and both callers catch that and show it as a
        /// notification.
        /// </summary>
        private IGenericService<DailyAvailabilityAndReliability> GetGenericService(IServiceScope serviceScope)
                 => serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyAvailabilityAndReliability, ICentralizedDatabaseSystemUnitOfWork>>();

        /// <summary>
        /// Called by the grid through its LoadData parameter whenever it needs a page, for example
        /// on first display, paging, sorting, filtering or Reload.
        /// </summary>
        async Task LoadDataAsync(LoadDataArgs args)
        {
            try
            {
                isLoading = true;
                using var scope = ServiceProvider.CreateScope();
                var availabilityAndReliabilityReportService = GetGenericService(scope);

                var items = availabilityAndReliabilityReportService
                    .Get();

                // The date filter applies only when a range with a start is set; both ends are
                // converted to UTC and are inclusive, so rows dated exactly at start or at end are
                // kept.
                if (Filter.DateRange?.Start != null)
                {
                    var start = Filter.DateRange.Start.ToUniversalTime();
                    var end = Filter.DateRange.End.ToUniversalTime();
                    items = items.Where(availabilityAndReliability => availabilityAndReliability.Date >= start)
                                 .Where(availabilityAndReliability => availabilityAndReliability.Date <= end);
                }

                // The base order by Date comes first, and AppendQuery then adds the grid's column
                // filters, sorts, Skip and Top; for example, page 3 with PageSize 60 arrives as
                // Skip 120 and Top 60.
                var page = await items.OrderBy(x => x.Date).AppendQuery(args.Filters, args.Skip, args.Top, args.Sorts).ToCollectionAsync(true);
                // The result is read as a CountedCollection so that its TotalCount, or 0 when it
                // has none, sizes the pager beyond the current page.
                Count = (int)((CountedCollection<DailyAvailabilityAndReliability>)page).TotalCount.GetValueOrDefault();
                this.items = page.ToList();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                isLoading = false;
            }

            // Called after the finally block so that the grid receives the new items, the new
            // Count and the cleared isLoading flag, even after a failed load.
            StateHasChanged();
        }

        void OnRender(DataGridRenderEventArgs<DailyAvailabilityAndReliability> args)
        {
            // Only on the first render, so the grid starts grouped by equipment type while groups
            // the user changes later are not added again; StateHasChanged is needed for the added
            // group to show.
            if (args.FirstRender)
            {
                args.Grid.Groups.Add(new()
                {
                    Title = "Equipment Type", Property = "EquipmentType", SortOrder = Radzen.SortOrder.Ascending
                });

                StateHasChanged();
            }
        }

        /// <summary>
        /// Sequence numbers are fixed constants so that Blazor's diff matches the same frames on
        /// every render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col h-100");

            builder.OpenComponent<RadzenDataGrid<DailyAvailabilityAndReliability>>(4);
            builder.AddComponentParameter(5, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
            builder.AddComponentParameter(6, "IsLoading", isLoading);
            builder.AddComponentParameter(7, "Count", Count);
            builder.AddComponentParameter(8, "Data", items);
            // The grid pulls its data through this callback; Data and Count below are simply the
            // fields that LoadDataAsync last filled.
            builder.AddComponentParameter(9, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddComponentParameter(10, "Render", new Action<DataGridRenderEventArgs<DailyAvailabilityAndReliability>>(OnRender));
            builder.AddComponentParameter(11, "FilterCaseSensitivity", Radzen.FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(12, "AllowSorting", true);
            builder.AddComponentParameter(13, "AllowFiltering", true);
            builder.AddComponentParameter(14, "AllowColumnPicking", true);
            builder.AddComponentParameter(15, "FilterMode", Radzen.FilterMode.SimpleWithMenu);
            builder.AddComponentParameter(16, "ColumnWidth", "200px");
            builder.AddComponentParameter(17, "AllowGrouping", true);
            builder.AddComponentParameter(18, "AllowColumnResize", true);
            // Cell right-clicks pass DataGridCellMouseEventArgs, which carries the row, into the
            // same handler that the empty template uses.
            builder.AddComponentParameter(19, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<DailyAvailabilityAndReliability>>(
                this, new Action<DataGridCellMouseEventArgs<DailyAvailabilityAndReliability>>(OnCellContextMenu)));
            builder.AddComponentParameter(20, "AllowMultiColumnSorting", true);
            builder.AddComponentParameter(21, "ShowMultiColumnSortingIndex", true);
            builder.AddComponentParameter(22, "AllowPaging", true);
            builder.AddComponentParameter(23, "PageSize", 60);
            // BuildColumns is static and uses no component state, so the column set is the same on
            // every render.
            builder.AddComponentParameter(24, "Columns", (RenderFragment)BuildColumns);
            // With no rows there is no cell to right-click: the empty template opens the same menu
            // (Add and Refresh), as the other grids do.
            builder.AddComponentParameter(26, "EmptyTemplate", (RenderFragment)(empty =>
            {
                empty.OpenElement(0, "div");
                empty.AddAttribute(1, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, OnCellContextMenu));
                empty.AddEventPreventDefaultAttribute(2, "oncontextmenu", true);
                empty.AddMarkupContent(3, "<p class=\"no-record-to-display\">No records to display.</p>");
                empty.CloseElement();
            }));
            // This captures the live grid instance into the grid field, which the reload calls
            // use.
            builder.AddComponentReferenceCapture(25, value => grid = (RadzenDataGrid<DailyAvailabilityAndReliability>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each column is wrapped in its own region by AddColumn, so the sequence numbers inside a
        /// column restart at 0 without clashing.
        /// </summary>
        private static void BuildColumns(RenderTreeBuilder builder)
        {
            AddColumn(builder, 0, "EquipmentType", "Equipment Type", "150px", "<div>Equipment<br>Type</div>");
            AddColumn(builder, 1, "EquipmentID", "Equipment Id", "150px", "<div>Equipment<br>ID</div>");
            AddColumn(builder, 2, "EquipmentDescription", "Equipment Description", "150px", "<div>Equipment<br>Description</div>");
            AddColumn(builder, 3, "Uptime", "Uptime", "100px");
            AddColumn(builder, 4, "Downtime", "Downtime", "100px");
            AddColumn(builder, 5, "Standby", "Standby", "100px");
            AddColumn(builder, 6, "Maintenance", "Maintenance", "100px");
            // The grid sorts and filters on Date, while each cell displays DateUI in the current
            // culture's short date pattern.
            AddColumn(builder, 7, "Date", "Date", "100px",
                template: item => content => content.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI)));
        }

        /// <summary>
        /// Builds one centred column bound to property; the optional arguments add a raw markup
        /// header and a cell template.
        /// </summary>
        private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width,
            string headerMarkup = null, RenderFragment<DailyAvailabilityAndReliability> template = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenDataGridColumn<DailyAvailabilityAndReliability>>(0);
            builder.AddComponentParameter(1, "CssClass", "center-grid-content");
            builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
            builder.AddComponentParameter(3, "Property", property);
            builder.AddComponentParameter(4, "Title", title);
            builder.AddComponentParameter(5, "Width", width);

            // The header markup is added as raw HTML, which lets a break split a long title over
            // two lines in the header.
            if (headerMarkup != null)
                builder.AddComponentParameter(6, "HeaderTemplate", (RenderFragment)(header => header.AddMarkupContent(0, headerMarkup)));

            // Without a template, the grid shows the bound property's value as it is.
            if (template != null)
                builder.AddComponentParameter(7, "Template", template);

            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Takes the base MouseEventArgs so that both cell right-clicks and right-clicks on the
        /// empty grid arrive here.
        /// </summary>
        void OnCellContextMenu(MouseEventArgs args)
        {
            Console.WriteLine(JsonSerializer.Serialize(args));
            // True only for a cell click; a right-click on the empty template has no row behind
            // it.
            bool hasRowData = args is DataGridCellMouseEventArgs<DailyAvailabilityAndReliability>;

            ContextMenuService.Open(args, ds => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                // The cast gives null for an empty-grid click, but Edit, Delete and View are
                // hidden in that case, so the Click handler only reads args.Data when a row
                // exists.
                menuBuilder.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(
                    this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<DailyAvailabilityAndReliability>, e)));
                menuBuilder.AddComponentParameter(2, "ChildContent", (RenderFragment)(menuContent =>
                {
                    // For example, a user without write rights who right-clicks a cell sees only
                    // View and Refresh; the same user on an empty grid sees only Refresh.
                    AddMenuItem(menuContent, 0, "Add", (int)Constant.MenuAction.Add, "note_add", canWrite);
                    AddMenuItem(menuContent, 1, "Edit ...", (int)Constant.MenuAction.Edit, "description", canWrite && hasRowData);
                    AddMenuItem(menuContent, 2, "Delete ...", (int)Constant.MenuAction.Delete, "delete", canWrite && hasRowData);

                    AddMenuItem(menuContent, 3, "View ...", (int)Constant.MenuAction.View, "launch", hasRowData);
                    AddMenuItem(menuContent, 4, "Refresh", (int)Constant.MenuAction.Refresh, "refresh", true);
                }));
                menuBuilder.CloseComponent();
            });
        }

        /// <summary>
        /// Wrapped in a region so each item's inner sequence numbers can restart at 0; Value
        /// carries the MenuAction number that OnMenuItemClickAsync reads back.
        /// </summary>
        private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string text, int value, string icon, bool visible)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenMenuItem>(0);
            builder.AddComponentParameter(1, "Text", text);
            builder.AddComponentParameter(2, "Value", value);
            builder.AddComponentParameter(3, "Icon", icon);
            // A hidden item is still added to the menu; its Visible flag keeps it from being
            // shown.
            builder.AddComponentParameter(4, "Visible", visible);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<DailyAvailabilityAndReliability> args, MenuItemEventArgs e)
        {
            // The cast holds because AddMenuItem sets every Value as an int taken from
            // Constant.MenuAction.
            var menuAction = (int)e.Value;
            // Add opens the dialog on a new, empty record whose Id then decides insert or update
            // in ShowDialogAsync; Refresh only reloads the grid, and a value not listed here does
            // nothing.
            if (menuAction == (int)Constant.MenuAction.Add)
                await ShowDialogAsync(new DailyAvailabilityAndReliability(), menuAction, "Add");

            else if (menuAction == (int)Constant.MenuAction.Edit)
                await ShowDialogAsync(args.Data, menuAction, "Edit");

            else if (menuAction == (int)Constant.MenuAction.Delete)
                await ShowDialogAsync(args.Data, menuAction, "Delete");

            else if (menuAction == (int)Constant.MenuAction.View)
                await ShowDialogAsync(args.Data, menuAction, "View");

            else if (menuAction == (int)Constant.MenuAction.Refresh)
                await grid.Reload();
        }
    }
}
