/*
 * Shows the columns of one Grid in a Radzen data grid and lets the user add, edit, delete, view
 * and reorder them through a right-click menu. OnInitialized binds items to Grid.GridColumns, and
 * BuildRenderTree passes items to the grid and wires the cell and empty-row context menus to
 * OnCellContextMenu. A chosen menu item goes to OnMenuItemClickAsync. It sends add, edit, delete
 * and view actions to ShowDialogAsync and moves to MoveAsync, which change Grid.GridColumns and
 * reload the grid through the reference captured while rendering. Expanding a row renders a
 * GridColumnStyleDataGrid for that column.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Caching.Memory;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Radzen;
using Radzen.Blazor;
using RadzenGridCellMouseEventArgs = Radzen.DataGridCellMouseEventArgs<FensaNor.CentralizedDatabaseSystem.Domain.Grids.GridColumn>;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public class GridColumnDataGrid : ComponentBase
{
    [Parameter]
    public Grid Grid { get; set; }

    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }

    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    /// <summary>
    /// Passed unchanged into GridColumnMultiSelectDialog and GridColumnDialog as their Types
    /// parameter.
    /// </summary>
    [Parameter]
    public IEnumerable<string> Types
    {
        get; set;
    }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject]
    private DialogService DialogService { get; set; }

    [Inject]
    private ContextMenuService ContextMenuService { get; set; }

    /// <summary>
    /// Set by the component reference capture during rendering and null until the first render, so
    /// ReloadAsync, ShowDialogAsync and MoveAsync expect the grid to have rendered.
    /// </summary>
    private RadzenDataGrid<GridColumn> grid;
    /// <summary>
    /// Bound to the grid's Data. It starts as the value Grid.GridColumns returned at
    /// initialization, and MoveAsync replaces it with the reordered list.
    /// </summary>
    private IEnumerable<GridColumn> items;

    public CommonFilter CommonFilter { get; set; }

    public int Count { get; set; }

    protected override void OnInitialized()
    {
        // Runs once before the first render, so items is set by the time BuildRenderTree first
        // binds it to Data.
        items = Grid.GridColumns;
    }

    public Task ReloadAsync()
    {
        // FirstPage(true) returns to the first page and forces a reload, so the grid re-reads
        // items.
        return grid.FirstPage(true);
    }

    private void HandleException(Exception ex)
    {
        BrinotroNotificationService.NotifyException(ex);
    }

    private async Task ShowDialogAsync(GridColumn data, int menuAction, string title)
    {
        // Closes the context menu before the dialog opens, so the menu does not stay on screen
        // over it.
        ContextMenuService.Close();

        // The result's type depends on the dialog. Two branches compare it with == true, and the
        // Add Multiple branch tests it as IEnumerable<GridColumn>.
        dynamic result;
        switch (menuAction)
        {
            case (int)Common.CrudAction.Delete:

                result = await DialogService.OpenAsync<GenericConfirmationDialog>(title,
                                new Dictionary<string, object>
                                {
                                },
                                new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                // Because of the comparison with == true, a null or any non-true result removes
                // nothing.
                if (result == true)
                {
                    Grid.GridColumns.Remove(data);
                    BrinotroNotificationService.NotifyItemDeleted();
                }
                break;

            // Code 4 is the Add Multiple item, and its dialog receives the whole Grid rather than
            // a single column.
            case 4:

                result = await DialogService.OpenAsync<GridColumnMultiSelectDialog>(title,
                      new Dictionary<string, object>
                      {
                          { "Item", Grid },
                          {  "MenuAction", menuAction },
                          { "Types", Types }
                      },
                      new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });

                // Any other result type, including null, skips the add. Columns are added one at a
                // time, so if Add throws partway, the ones already added stay and only the
                // exception is reported.
                if (result is IEnumerable<GridColumn> gridColumns)
                {
                    try
                    {
                        foreach (GridColumn gridColumn in gridColumns)
                        {
                            Grid.GridColumns.Add(gridColumn);
                        }
                        BrinotroNotificationService.NotifyItemCreated();
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
                break;

            default:

                // Add, Edit and View share GridColumnDialog. For Add, data is the new empty
                // column; otherwise it is the clicked row's column.
                result = await DialogService.OpenAsync<GridColumnDialog>(title,
                      new Dictionary<string, object>
                      {
                          { "Item", data },
                          {  "MenuAction", menuAction },
                          { "Grid", Grid },
                          { "Types", Types }
                      },
                      Constants.Constant.DialogOptions);

                if (result == true)
                {
                    try
                    {
                        // Only Add changes the collection here, appending the same GridColumn
                        // instance that was given to the dialog. Any other action with a true
                        // result only raises the update notice.
                        if (menuAction == (int)Common.CrudAction.Add)
                        {
                            Grid.GridColumns.Add(data);
                            BrinotroNotificationService.NotifyItemCreated();
                        }
                        else
                        {
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
                break;
        }

        // Runs after every branch, whether or not anything changed, so the grid re-reads items.
        await grid.Reload();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer can diff the tree between renders.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");

        builder.OpenComponent<RadzenDataGrid<GridColumn>>(4);
        builder.AddAttribute(5, "Data", items);
        builder.AddAttribute(6, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(7, "AllowSorting", true);
        builder.AddAttribute(8, "AllowFiltering", false);
        builder.AddAttribute(9, "AllowPaging", false);
        builder.AddAttribute(10, "PageSize", 10);
        builder.AddAttribute(11, "PagerHorizontalAlign", HorizontalAlign.Center);
        builder.AddAttribute(12, "AllowColumnResize", true);
        builder.AddAttribute(13, "ShowPagingSummary", true);
        builder.AddAttribute(14, "CellContextMenu", EventCallback.Factory.Create<RadzenGridCellMouseEventArgs>(this, OnCellContextMenu));
        builder.AddAttribute(15, "AllowMultiColumnSorting", true);
        builder.AddAttribute(16, "ShowMultiColumnSortingIndex", true);
        builder.AddAttribute(17, "PagerAlwaysVisible", PagerAlwaysVisible);

        // With no rows there is no cell to right-click, so the empty row carries its own context
        // menu. It passes plain MouseEventArgs, which leaves only the two Add items visible. The
        // prevent-default attribute suppresses the browser's own menu.
        builder.AddAttribute(18, "EmptyTemplate", (RenderFragment)(empty =>
        {
            empty.OpenElement(0, "div");
            empty.AddAttribute(1, "class", "row");
            empty.AddAttribute(2, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
            empty.AddEventPreventDefaultAttribute(3, "oncontextmenu", true);
            empty.AddMarkupContent(4, "<a>No records to display.</a>");
            empty.CloseElement();
        }));

        // Row detail: expanding a row renders GridColumnStyleDataGrid bound to that row's column,
        // with its pager always shown.
        builder.AddAttribute(19, "Template", (RenderFragment<GridColumn>)(gridColumn => detail =>
        {
            detail.OpenComponent<GridColumnStyleDataGrid>(0);
            detail.AddAttribute(1, "GridColumn", gridColumn);
            detail.AddAttribute(2, "PagerAlwaysVisible", true);
            detail.CloseComponent();
        }));

        builder.AddAttribute(20, "Columns", (RenderFragment)(columns =>
        {
            // Each call adds one bound column that reads a GridColumn property by name and shows
            // the given header text.
            void AddColumn(string property, string title)
            {
                columns.OpenComponent<RadzenDataGridColumn<GridColumn>>(0);
                columns.AddAttribute(1, "Property", property);
                columns.AddAttribute(2, "Title", title);
                columns.CloseComponent();
            }

            AddColumn("Title", "Title");
            AddColumn("Property", "Property");
            AddColumn("FormatString", "Format String");
            AddColumn("Sortable", "Sortable");
            AddColumn("Filterable", "Filterable");
            AddColumn("Frozen", "Frozen");
            AddColumn("Width", "Width");
            AddColumn("Type", "Type");
            AddColumn("Editable", "Editable");
            AddColumn("EditablePermission", "EditablePermission");
        }));

        // Stores the rendered grid in the grid field, which Reload and FirstPage calls elsewhere
        // depend on.
        builder.AddComponentReferenceCapture(21, value => grid = (RadzenDataGrid<GridColumn>)value);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void OnCellContextMenu(MouseEventArgs args)
    {
        // True only for a right-click on a data cell; the empty-row template passes plain
        // MouseEventArgs.
        var hasRowData = args is RadzenGridCellMouseEventArgs;

        // Null when there is no row. The row-only items below are then hidden, so
        // OnMenuItemClickAsync reads args.Data only after a cell click.
        var gridArgs = args as RadzenGridCellMouseEventArgs;

        ContextMenuService.Open(args, ds => menu =>
        {
            menu.OpenComponent<RadzenMenu>(0);
            menu.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(e, gridArgs)));
            menu.AddAttribute(2, "ChildContent", (RenderFragment)(menuItems =>
            {
                void AddMenuItem(string text, int value, string icon, bool visible)
                {
                    menuItems.OpenComponent<RadzenMenuItem>(0);
                    menuItems.AddAttribute(1, "Text", text);
                    // Boxed as object so OnMenuItemClickAsync can unbox it with (int)e.Value.
                    menuItems.AddAttribute(2, "Value", (object)value);
                    menuItems.AddAttribute(3, "Icon", icon);
                    menuItems.AddAttribute(4, "Visible", visible);
                    menuItems.CloseComponent();
                }

                AddMenuItem("Add ...", (int)Common.CrudAction.Add, "note_add", true);
                // Codes 4, 5 and 6 are local action values beside the Common.CrudAction members.
                // OnMenuItemClickAsync and ShowDialogAsync match them as plain integers.
                AddMenuItem("Add Multiple...", 4, "list", true);
                AddMenuItem("Edit ...", (int)Common.CrudAction.Edit, "description", hasRowData);
                AddMenuItem("Delete ...", (int)Common.CrudAction.Delete, "delete", hasRowData);
                AddMenuItem("View ...", (int)Common.CrudAction.View, "launch", hasRowData);
                AddMenuItem("Move Up", 5, "flight_takeoff", hasRowData);
                AddMenuItem("Move Down", 6, "flight_land", hasRowData);
            }));
            menu.CloseComponent();
        });
    }

    private async Task OnMenuItemClickAsync(MenuItemEventArgs e, RadzenGridCellMouseEventArgs args = null)
    {
        var menuAction = (int)e.Value;
        switch (menuAction)
        {
            case (int)Common.CrudAction.Add:

                await ShowDialogAsync(new GridColumn(), menuAction, "Add");
                break;

            case (int)Common.CrudAction.Edit:

                await ShowDialogAsync(args.Data, menuAction, "Edit");
                break;

            case (int)Common.CrudAction.Delete:

                await ShowDialogAsync(args.Data, menuAction, "Delete");
                break;

            case (int)Common.CrudAction.View:

                await ShowDialogAsync(args.Data, menuAction, "View");
                break;

            case 4:

                await ShowDialogAsync(new GridColumn(), menuAction, "Add Properties");
                break;

            case 5:

                // Move Up passes offset -1 so MoveAsync swaps the column with the one before it.
                // Move Down passes 0 so it swaps with the one after.
                await MoveAsync(args.Data, -1);
                break;

            case 6:

                await MoveAsync(args.Data, 0);
                break;

            default: break;
        }
    }

    private Task MoveAsync(GridColumn column, int offset = 0)
    {
        // Reuses items when it already is a List<GridColumn> and otherwise copies it. Either way
        // the list is written back to items and Grid.GridColumns below.
        var list = items as List<GridColumn> ?? items.ToList();

        // Finds the column with ==; the result is -1 when it is absent.
        var index = list.FindIndex(x => x == column);
        // The swapped pair starts at index + offset and both elements must lie in the list. With
        // three columns, Move Up on index 0 gives a start of -1. Move Down on index 2 gives 2 + 0
        // + 1 >= 3. Both cases only reload.
        if (index < 0 || index + offset < 0 || index + offset + 1 >= list.Count)
        {
            return grid.Reload();
        }

        // Reversing a two-element range swaps neighbours. For [A, B, C], Move Up on B reverses
        // from 0 to give [B, A, C], and Move Down on B reverses from 1 to give [A, C, B].
        list.Reverse(index + offset, 2);
        items = list;

        // The Grid model gets the new order too, not only the items this grid displays.
        Grid.GridColumns = list;

        return grid.Reload();
    }
}
