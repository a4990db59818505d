/*
 * Shows the columns of one View in a paged Radzen data grid and lets the user add, edit, view or
 * delete them from a right-click menu. The grid's LoadData event drives LoadDataAsync, which
 * fetches all columns of the View through IViewService, sorts them and cuts out the requested page
 * in memory. The context menu can be opened from a row or from the empty-grid placeholder. It
 * sends a numeric action to OnMenuItemClickAsync, which routes it to ShowDialogAsync. That method
 * opens a confirmation, chart or grid dialog, writes the change through a scoped generic service
 * and reloads the grid.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;
using Radzen;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Notifications;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views
{
    /// <summary>
    /// Built in code rather than markup, so BuildRenderTree defines all the UI and reads the state
    /// fields below on each render.
    /// </summary>
    public class ColumnDataGrid : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree and null until the first render, so
        /// ReloadAsync and the reload calls further down need the component to have rendered.
        /// </summary>
        RadzenDataGrid<Column> grid;
        IEnumerable<Column> items;
        bool isLoading;

        /// <summary>
        /// When null, LoadDataAsync returns at once and the grid keeps its previous items and
        /// Count.
        /// </summary>
        [Parameter]
        public ViewODataService.Brinotro.Service.View.Domain.Views.View View { get; set; }

        /// <summary>
        /// Raised and awaited at the start of each load, before the columns are fetched.
        /// </summary>
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }

        [Parameter]
        public bool PagerAlwaysVisible { get; set; }

        [Inject]
        IServiceProvider ServiceProvider { get; set; }
        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject]
        private DialogService DialogService { get; set; }
        [Inject]
        private ContextMenuService ContextMenuService { get; set; }

        public CommonFilter CommonFilter { get; set; }

        /// <summary>
        /// Total number of columns before paging, so the pager can show the full page count rather
        /// than only the page size.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Jumps to the first page, and the true argument makes the grid reload through
        /// LoadDataAsync.
        /// </summary>
        public Task ReloadAsync()
        {
            return grid.FirstPage(true);
        }

        /// <summary>
        /// The service returns the whole column list, and paging happens here. For example, with 23
        /// columns and args Skip 10, Top 10, Count becomes 23 and items holds the 11th to 20th
        /// columns in sorted order.
        /// </summary>
        async Task LoadDataAsync(LoadDataArgs args)
        {
            if (View is null)
            {
                return;
            }

            // Cleared in finally, so the loading state ends even when the fetch throws.
            isLoading = true;

            try
            {
                // Called with no arguments, so the parent learns that a load is starting but does
                // not receive the paging args.
                await LoadData.InvokeAsync();
                // The scope and the IViewService it provides are disposed at the end of the try
                // block, so each load resolves a fresh one.
                using var serviceScope = ServiceProvider.CreateScope();
                items = await serviceScope.ServiceProvider.GetRequiredService<IViewService>().GetColumnsAsync(View);
                // Ordered by row first, then by position within the row, and pages are cut from
                // this order.
                items = items.OrderBy(x => x.RowSequence).ThenBy(x => x.Sequence);

                // Counted before Skip/Take so the total covers every column.
                Count = items.Count();
                // A missing Skip starts at the first item, and a missing Top falls back to Count,
                // which takes everything from Skip onward. ToList fixes the page so the grid does
                // not re-run the query.
                items = items.Skip(args.Skip ?? 0).Take(args.Top ?? Count).ToList();
            }
            catch (Exception ex)
            {
                // The error is shown as a notification rather than rethrown to the grid.
                HandleException(ex);
            }
            finally
            {
                isLoading = false;
            }
        }
        void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
        /// <summary>
        /// Resolves the unit-of-work service for T from the caller's scope, so the caller's using
        /// block sets its lifetime.
        /// </summary>
        private Brinotro.Core.Domain.Services.IGenericService<T> GetGenericService<T>(IServiceScope serviceScope) where T : class
        {
            return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<T, IViewUnitOfWork>>();
        }
        /// <summary>
        /// Action 2 deletes after a confirmation. Every other action opens a chart or grid dialog
        /// chosen by data.ComponentType, passing the column, the action and the View, and saves
        /// when the dialog closes with true.
        /// </summary>
        async Task ShowDialogAsync(Column data, int menuAction, string title)
        {
            // Closes the context menu first so it is not left open behind the dialog.
            ContextMenuService.Close();
            // Declared dynamic so the comparisons with true work on whatever the dialog closes
            // with, and a null result compares as false.
            dynamic result = null;
            if (menuAction == 2)
            {
                result = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(),
                    new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                if (result == true)
                {
                    try
                    {
                        using var serviceScope = ServiceProvider.CreateScope();
                        // A failure here is reported like in the save branch below, and the final
                        // reload still runs.
                        await GetGenericService<Column>(serviceScope).DeleteAsync(data);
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
                // A ComponentType other than "Chart" or "Grid" opens no dialog, so result stays
                // null, nothing is saved and only the reload runs.
                if (data.ComponentType == "Chart")
                {
                    result = await DialogService.OpenAsync<ChartDialog>(title,
                        new Dictionary<string, object>() { { "Column", data }, { "MenuAction", menuAction }, { "View", View } }, options: Constant.DialogOptions);
                }
                else if (data.ComponentType == "Grid")
                {
                    result = await DialogService.OpenAsync<GridDialog>(title,
                        new Dictionary<string, object>() { { "Column", data }, { "MenuAction", menuAction }, { "View", View } }, options: Constant.DialogOptions);
                }
                // This covers Edit and View as well as both Add actions, so any of these dialogs
                // closing with true writes the column.
                if (result == true)
                {
                    try
                    {
                        using var serviceScope = ServiceProvider.CreateScope();
                        var service = GetGenericService<Column>(serviceScope);
                        // An Id above zero is treated as a stored column and updated by that Id,
                        // while zero or less goes to InsertAsync.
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
            // Runs after a delete, a save, a cancel or a failure alike, so the grid always
            // refetches through LoadDataAsync.
            await grid.Reload();
        }

        /// <summary>
        /// The sequence numbers are fixed literals, as Blazor's diffing expects. Each nested
        /// RenderFragment gets its own builder, so its numbering restarts at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<RadzenDataGrid<Column>>(4);
            builder.AddAttribute(5, "IsLoading", isLoading);
            builder.AddAttribute(6, "Count", Count);
            builder.AddAttribute(7, "Data", items);
            // The grid calls this on its first render, on each page change and on Reload, passing
            // Skip and Top, which is normally 10 given PageSize.
            builder.AddAttribute(8, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddAttribute(9, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(10, "AllowSorting", false);
            builder.AddAttribute(11, "AllowFiltering", false);
            builder.AddAttribute(12, "AllowPaging", true);
            builder.AddAttribute(13, "PageSize", 10);
            builder.AddAttribute(14, "PagerHorizontalAlign", HorizontalAlign.Center);
            builder.AddAttribute(15, "ColumnWidth", "20px");
            builder.AddAttribute(16, "AllowColumnResize", true);
            builder.AddAttribute(17, "ShowPagingSummary", true);
            // A right-click on a data cell passes args that carry the row, which makes Edit,
            // Delete and View visible in the menu.
            builder.AddAttribute(18, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<Column>>(this, args => OnCellContextMenu(args)));
            builder.AddAttribute(19, "AllowMultiColumnSorting", false);
            builder.AddAttribute(20, "ShowMultiColumnSortingIndex", true);
            builder.AddAttribute(21, "PagerAlwaysVisible", PagerAlwaysVisible);
            // Shown when items is empty, with its own right-click handler so Add and Refresh stay
            // reachable when there are no rows.
            builder.AddAttribute(22, "EmptyTemplate", (RenderFragment)(empty =>
            {
                empty.OpenElement(0, "div");
                empty.AddAttribute(1, "class", "row");
                empty.AddAttribute(2, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
                // Stops the browser's own context menu so only the Radzen menu appears.
                empty.AddEventPreventDefaultAttribute(3, "oncontextmenu", true);
                empty.AddMarkupContent(4, "<a>No records to display.</a>");
                empty.CloseElement();
            }));
            builder.AddAttribute(23, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<Column>>(0);
                columns.AddAttribute(1, "Property", "Icon");
                columns.AddAttribute(2, "Title", "Icon");
                columns.AddAttribute(3, "Width", "40px");
                // The Icon value becomes the CSS class of an i element.
                columns.AddAttribute(4, "Template", (RenderFragment<Column>)(item => cell =>
                {
                    cell.OpenElement(0, "span");
                    cell.OpenElement(1, "i");
                    cell.AddAttribute(2, "class", item.Icon);
                    cell.CloseElement();
                    cell.CloseElement();
                }));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<Column>>(5);
                columns.AddAttribute(6, "Property", "Title");
                columns.AddAttribute(7, "Title", "Title");
                columns.AddAttribute(8, "Width", "40px");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<Column>>(9);
                columns.AddAttribute(10, "Property", "RowSequence");
                columns.AddAttribute(11, "Title", "Row Sequence");
                columns.AddAttribute(12, "Width", "40px");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<Column>>(13);
                columns.AddAttribute(14, "Property", "Sequence");
                columns.AddAttribute(15, "Title", "Sequence");
                columns.AddAttribute(16, "Width", "40px");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<Column>>(17);
                columns.AddAttribute(18, "Property", "ComponentType");
                columns.AddAttribute(19, "Title", "Component Type");
                columns.AddAttribute(20, "Width", "40px");
                columns.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(24, value => grid = (RadzenDataGrid<Column>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Takes the base MouseEventArgs so both the cell handler and the empty template can call
        /// it, and the runtime type decides whether there is row data.
        /// </summary>
        private void OnCellContextMenu(MouseEventArgs args)
        {
            // False when the menu comes from the empty template, which hides Edit, Delete and
            // View.
            var hasRowData = args is DataGridCellMouseEventArgs<Column>;

            ContextMenuService.Open(args, ds => menu =>
            {
                menu.OpenComponent<RadzenMenu>(0);
                // From the empty template the as-cast yields null, and only the row actions read
                // args.Data, which are hidden in that case.
                menu.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, async (e) => await OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<Column>, e)));
                menu.AddAttribute(2, "ChildContent", (RenderFragment)(menuItems =>
                {
                    menuItems.OpenComponent<RadzenMenuItem>(0);
                    menuItems.AddAttribute(1, "Text", "Add Chart ...");
                    // Each Value is the action number that OnMenuItemClickAsync branches on. Add
                    // Grid uses 5, so the values do not follow the order of the menu.
                    menuItems.AddAttribute(2, "Value", (object)0);
                    menuItems.AddAttribute(3, "Icon", "assessment");
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(4);
                    menuItems.AddAttribute(5, "Text", "Add Grid ...");
                    menuItems.AddAttribute(6, "Value", (object)5);
                    menuItems.AddAttribute(7, "Icon", "dns");
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(8);
                    menuItems.AddAttribute(9, "Text", "Edit ...");
                    menuItems.AddAttribute(10, "Value", (object)1);
                    menuItems.AddAttribute(11, "Icon", "description");
                    menuItems.AddAttribute(12, "Visible", hasRowData);
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(13);
                    menuItems.AddAttribute(14, "Text", "Delete ...");
                    menuItems.AddAttribute(15, "Value", (object)2);
                    menuItems.AddAttribute(16, "Icon", "delete");
                    menuItems.AddAttribute(17, "Visible", hasRowData);
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(18);
                    menuItems.AddAttribute(19, "Text", "View ...");
                    menuItems.AddAttribute(20, "Value", (object)3);
                    menuItems.AddAttribute(21, "Icon", "launch");
                    menuItems.AddAttribute(22, "Visible", hasRowData);
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(23);
                    menuItems.AddAttribute(24, "Text", "Refresh");
                    menuItems.AddAttribute(25, "Value", (object)4);
                    menuItems.AddAttribute(26, "Icon", "refresh");
                    menuItems.CloseComponent();
                }));
                menu.CloseComponent();
            });
        }
        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<Column> args, MenuItemEventArgs e)
        {
            // The Values were boxed as int in the menu, so this unboxing cast matches.
            var menuAction = (int)e.Value;

            if (menuAction == 0)
            {
                // The new column carries only its ComponentType, which picks the dialog in
                // ShowDialogAsync.
                await ShowDialogAsync(new Column() {ComponentType = "Chart" }, menuAction, "Add");
            }
            else if (menuAction == 5)
            {
                await ShowDialogAsync(new Column() {ComponentType = "Grid" }, menuAction, "Add");
            }
            else if (menuAction == 1)
            {
                await ShowDialogAsync(args.Data, menuAction, "Edit");
            }
            else if (menuAction == 2)
            {
                await ShowDialogAsync(args.Data, menuAction, "Delete");
            }
            else if (menuAction == 3)
            {
                await ShowDialogAsync(args.Data, menuAction, "View");
            }
            else if (menuAction == 4)
            {
                // Reloads the current page through LoadDataAsync without opening a dialog.
                await grid.Reload();
            }
        }
    }
}
