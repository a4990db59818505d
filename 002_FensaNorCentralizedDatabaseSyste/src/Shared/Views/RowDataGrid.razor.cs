/*
 * A code-built Blazor component shows the rows of one View in a Radzen data grid with paging and
 * sorting, and offers Add, Delete and Refresh through a right-click menu. Whenever the grid needs
 * a page it calls LoadDataAsync, which loads all rows whose ViewName matches the View from a
 * scoped service, then sorts and slices them in memory to fill Count and items, which
 * BuildRenderTree hands back to the grid. Menu clicks pass a numeric action to
 * OnMenuItemClickAsync: 0 inserts a row with the next sequence, 1 confirms and deletes, 2 reloads.
 * The grid field is set only by the render's reference capture, so reload calls need at least one
 * render first.
 */
using System.Linq.Expressions;
using Radzen;
using Radzen.Blazor;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using Row = ViewODataService.Brinotro.Service.View.Domain.Views.Row;
using Brinotro.Core.Domain.Services;
using Brinotro.Core.Domain.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public class RowDataGrid: ComponentBase
{
    /// <summary>
    /// Set by the reference capture in BuildRenderTree and null until the component has rendered.
    /// </summary>
    private RadzenDataGrid<Row> grid;
    /// <summary>
    /// Holds only the current page after sorting and paging, not every row of the view; null before
    /// the first load.
    /// </summary>
    private IEnumerable<Row> items;

    private bool isLoading;

    [Parameter]
    public View View { get; set; }
    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter]
    public bool PagerAlwaysVisible { get; set; }
    

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }
    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject]
    private DialogService DialogService { get; set; }
    [Inject]
    private ContextMenuService ContextMenuService { get; set; }
    
    public CommonFilter CommonFilter { get; set; }
    /// <summary>
    /// Total rows for the view before paging, so the pager can work out the page count: 23 rows
    /// with PageSize 10 gives 3 pages.
    /// </summary>
    public int Count { get; set; }
 
    /// <summary>
    /// FirstPage with forced reload moves the grid to page one and makes it raise LoadData again,
    /// which reruns LoadDataAsync.
    /// </summary>
    public Task ReloadAsync() => grid.FirstPage(true);

    async Task LoadDataAsync(LoadDataArgs args)
    {                
        // Without a View there is no name to filter on, so the grid keeps whatever items and
        // loading state it already had.
        if (View is null)
        {
            return;
        }
        isLoading = true;
        // The parent's LoadData callback is raised with no arguments, before the rows are fetched.
        await LoadData.InvokeAsync();
        // A fresh scope per load means the service and its unit of work are disposed when this
        // method returns.
        using var serviceScope = ServiceProvider.CreateScope();
        var data = await GetGenericService<Row>(serviceScope)
            .Get()
            .Where(item => item.ViewName == View.Name)
            .ToCollectionAsync(true);

        // Example: 23 matching rows with Skip 20 and Top 10 gives Count 23 and 3 items.
        Count = data.Count;
        // OrderBy takes the grid's sort expression as a string, which can name several columns
        // because multi-column sorting is on; a missing Skip counts as 0.
        var query = data.AsQueryable().OrderBy(args.OrderBy).Skip(args.Skip ?? 0);
        // With no Top from the grid, every row after Skip is kept; ToList materializes the page so
        // the grid receives a fixed list.
        items = (args.Top.HasValue ? query.Take(args.Top.Value) : query).ToList();

        isLoading = false;
    }

    void HandleException(Exception ex)
    {        
        BrinotroNotificationService.NotifyException(ex);
    }

    /// <summary>
    /// The service is resolved from the given scope, so callers must use it inside that scope's
    /// using block.
    /// </summary>
    IGenericService<T> GetGenericService<T>(IServiceScope serviceScope) where T : class => serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<T, IViewUnitOfWork>>();
    
    async Task AddRowAsync()
    {
        using var serviceScope = ServiceProvider.CreateScope();
        var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<Row, IViewUnitOfWork>>();
        // The next sequence comes from the View parameter's Rows, not from the loaded page:
        // sequences 0, 3, 4 give 5, and an empty list gives 0.
        var sequence = View.Rows.Count > 0 ? View.Rows.Max(row => row.Sequence) + 1 : 0;
        // No reload happens here; the menu handler reloads the grid after the insert.
        await service.InsertAsync(new Row
        {
            ViewName = View.Name,
            Sequence = sequence
        });
    }

    /// <summary>
    /// Only action 1 does any work; any other value just closes the menu and reloads.
    /// </summary>
    async Task ShowDialogAsync(Row data, int menuAction, string title)
    {
        ContextMenuService.Close();
        
        if (menuAction == 1)
        {
            // The dialog result is compared with true, so cancelling or closing the dialog skips
            // the delete.
            if (await DialogService.OpenAsync<GenericConfirmationDialog>(title,
                     new Dictionary<string, object>(),
                     new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true }) == true)
            {
                // A failed delete is shown as a notification instead of being thrown, so the
                // reload below still runs.
                try
                {
                    using var serviceScope = ServiceProvider.CreateScope();
                    await GetGenericService<Row>(serviceScope).DeleteAsync(data);
                    BrinotroNotificationService.NotifyItemDeleted();
                }
                catch (Exception ex)
                {
                    BrinotroNotificationService.NotifyException(ex);
                }
            }
        }   

        // Runs whether the delete was confirmed, cancelled or failed, so the grid reflects the
        // stored rows.
        await grid.Reload();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenDataGrid<Row>>(4);
        builder.AddComponentParameter(5, "IsLoading", isLoading);
        builder.AddComponentParameter(6, "Count", Count);
        builder.AddComponentParameter(7, "Data", items);
        // The grid invokes this on first load and on every page or sort change.
        builder.AddComponentParameter(8, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
        builder.AddComponentParameter(9, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(10, "AllowSorting", true);
        builder.AddComponentParameter(11, "AllowFiltering", false);
        builder.AddComponentParameter(12, "AllowPaging", true);
        builder.AddComponentParameter(13, "PageSize", 10);
        builder.AddComponentParameter(14, "PagerHorizontalAlign", HorizontalAlign.Center);
        builder.AddComponentParameter(15, "ColumnWidth", "200px");
        builder.AddComponentParameter(16, "AllowColumnResize", true);
        builder.AddComponentParameter(17, "ShowPagingSummary", true);
        builder.AddComponentParameter(18, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<Row>>(this, OnCellContextMenu));
        builder.AddComponentParameter(19, "AllowMultiColumnSorting", true);
        builder.AddComponentParameter(20, "ShowMultiColumnSortingIndex", true);
        builder.AddComponentParameter(21, "PagerAlwaysVisible", PagerAlwaysVisible);
        // Gives an empty grid a right-click target so the first row can still be added; preventing
        // the default hides the browser's own menu.
        builder.AddAttribute(22, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
        {
            emptyBuilder.OpenElement(23, "div");
            emptyBuilder.AddAttribute(24, "class", "row");
            // Passes plain mouse arguments with no row, so the menu hides Delete.
            emptyBuilder.AddAttribute(25, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
            emptyBuilder.AddEventPreventDefaultAttribute(26, "oncontextmenu", true);
            emptyBuilder.AddMarkupContent(27, "<a>No records to display.</a>");
            emptyBuilder.CloseElement();
        }));
        builder.AddAttribute(28, "Columns", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<RadzenDataGridColumn<Row>>(29);
            columnsBuilder.AddComponentParameter(30, "Property", "ViewName");
            columnsBuilder.AddComponentParameter(31, "Title", "View");
            columnsBuilder.AddComponentParameter(32, "Width", "40px");
            columnsBuilder.CloseComponent();
            columnsBuilder.OpenComponent<RadzenDataGridColumn<Row>>(34);
            columnsBuilder.AddComponentParameter(35, "Property", "Sequence");
            columnsBuilder.AddComponentParameter(36, "Title", "Sequence");
            columnsBuilder.AddComponentParameter(37, "Width", "40px");
            columnsBuilder.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(38, value => grid = (RadzenDataGrid<Row>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
    
    void OnCellContextMenu(MouseEventArgs args)
    {
        // True only when the right-click came from a grid cell; clicks in the empty template carry
        // no row.
        var hasRowData = args is DataGridCellMouseEventArgs<Row>;

        ContextMenuService.Open(args, ds => menuBuilder =>
        {
            menuBuilder.OpenComponent<RadzenMenu>(39);
            // The cast gives null for empty-template clicks, which is harmless because only Delete
            // reads the row and it is hidden then.
            menuBuilder.AddComponentParameter(40, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<Row>, e)));
            menuBuilder.AddAttribute(41, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                itemsBuilder.OpenComponent<RadzenMenuItem>(42);
                itemsBuilder.AddComponentParameter(43, "Text", "Add");
                // The values 0, 1 and 2 are the action codes checked in OnMenuItemClickAsync.
                itemsBuilder.AddComponentParameter(44, "Value", (object)0);
                itemsBuilder.AddComponentParameter(45, "Icon", "note_add");
                itemsBuilder.CloseComponent();
                itemsBuilder.OpenComponent<RadzenMenuItem>(47);
                itemsBuilder.AddComponentParameter(48, "Text", "Delete ...");
                itemsBuilder.AddComponentParameter(49, "Value", (object)1);
                itemsBuilder.AddComponentParameter(50, "Icon", "delete");
                itemsBuilder.AddComponentParameter(51, "Visible", hasRowData);
                itemsBuilder.CloseComponent();
                itemsBuilder.OpenComponent<RadzenMenuItem>(53);
                itemsBuilder.AddComponentParameter(54, "Text", "Refresh");
                itemsBuilder.AddComponentParameter(55, "Value", (object)2);
                itemsBuilder.AddComponentParameter(56, "Icon", "refresh");
                itemsBuilder.CloseComponent();
            }));
            menuBuilder.CloseComponent();
        });
    }

    private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<Row> args, MenuItemEventArgs e)
    {
        // Unboxes the int that was set as the clicked item's Value.
        int menuAction = (int)e.Value;
        if (menuAction == 0)
        {
            await AddRowAsync();
            BrinotroNotificationService.NotifyItemCreated();
            await grid.Reload();
            // The menu is closed only after the insert and reload have finished.
            ContextMenuService.Close();
        }
        else if (menuAction == 1)
        {
            // The row under the cursor is passed on; ShowDialogAsync closes the menu, confirms,
            // deletes and reloads.
            await ShowDialogAsync(args.Data, menuAction, "Delete");
        }
        else if (menuAction == 2)
        {
            // Reload raises LoadData again while keeping the current page and sort.
            await grid.Reload();
        }
    }
}
