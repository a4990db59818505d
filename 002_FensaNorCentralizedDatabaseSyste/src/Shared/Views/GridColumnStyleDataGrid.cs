/*
 * Renders a Radzen data grid over the conditional stylings of the GridColumn parameter and lets
 * the user add, edit, delete or view them from a right-click menu. A menu click goes through
 * OnMenuItemClickAsync to ShowDialogAsync, which opens a dialog, changes the GridColumn's own
 * collection in place and then reloads the grid. The grid and the GridColumn share one collection
 * reference, so no data is copied back. The grid reference is captured only while rendering, so
 * ReloadAsync and ShowDialogAsync need the component to have rendered once.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views
{
    public class GridColumnStyleDataGrid : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture in BuildRenderTree and stays null until the first render
        /// has run.
        /// </summary>
        RadzenDataGrid<global::FensaNor.CentralizedDatabaseSystem.Domain.Grids.ConditionalStyling> grid;

        /// <summary>
        /// Read in OnInitialized, so it must be non-null by then.
        /// </summary>
        [Parameter]
        public GridColumn GridColumn { get; set; }
        [Parameter]
        public EventCallback<Radzen.LoadDataArgs> LoadData { get; set; }
        [Parameter]
        public bool PagerAlwaysVisible { get; set; }
        [Inject]
        IServiceProvider ServiceProvider { get; set; }
        [Inject]
        global::FensaNor.CentralizedDatabaseSystem.Notifications.BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject]
        DialogService DialogService { get; set; }
        [Inject]
        ContextMenuService ContextMenuService { get; set; }
        /// <summary>
        /// The same collection object as GridColumn.ConditionalStylings, so an Add or Remove on
        /// that collection shows up after a grid reload without reassigning this field.
        /// </summary>
        IEnumerable<Domain.Grids.ConditionalStyling> items;

        public CommonFilter CommonFilter { get; set; }
        public int Count { get; set; }

        protected override void OnInitialized()
        {
            // Creates an empty list when none exists, so the Add and Remove calls in
            // ShowDialogAsync always have a collection to work on.
            GridColumn.ConditionalStylings ??= new List<global::FensaNor.CentralizedDatabaseSystem.Domain.Grids.ConditionalStyling>();
            // Bound only here, so items keeps pointing at the collection of the GridColumn seen at
            // initialization.
            items = GridColumn.ConditionalStylings;
        }

        /// <summary>
        /// Goes to the first page and forces a reload of items.
        /// </summary>
        public Task ReloadAsync() => grid.FirstPage(true);

        void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// The menuAction codes are 0 Add, 1 Edit, 2 Delete and 3 View, and they match the menu
        /// item values set in OnCellContextMenu.
        /// </summary>
        async Task ShowDialogAsync(Domain.Grids.ConditionalStyling data, int menuAction, string title)
        {
            // Closes the context menu before the dialog opens so it does not stay on screen behind
            // the dialog.
            ContextMenuService.Close();
            dynamic dialogResult;
            // Delete opens a confirmation dialog with no parameters, and the item is removed only
            // when that dialog returns true.
            if (menuAction == 2)
            {
                if ((dialogResult = await DialogService.OpenAsync<GenericConfirmationDialog>(title,
                    new Dictionary<string, object>(), new DialogOptions()
                    {
                        Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                        Resizable = true,
                        Draggable = true
                    })) == true)
                {
                    // data is the row object taken from the grid, so this removes that same
                    // element from the shared collection.
                    GridColumn.ConditionalStylings.Remove(data);
                    BrinotroNotificationService.NotifyItemDeleted();
                }
            }
            else
            {
                var options = Constants.Constant.DialogOptions;
                // The dialog gets the data object itself plus the action code, so on Edit it works
                // on the collection's own element.
                if ((dialogResult = await DialogService.OpenAsync<GridColumnStyleDialog>(title,
                    new Dictionary<string, object>()
                    {
                        { "Item", data },
                        { "MenuAction", menuAction }
                    }, options)) == true)
                {
                    try
                    {
                        // A new item only joins the collection here, after the dialog returns
                        // true, so a cancelled Add leaves the collection unchanged.
                        if (menuAction == 0)
                        {
                            GridColumn.ConditionalStylings.Add(data);
                            BrinotroNotificationService.NotifyItemCreated();
                        }
                        else
                        {
                            // Edits were made on the element already in the collection, so only a
                            // notification is needed.
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
            }

            // Runs on every path, including a cancelled dialog, so the grid always re-reads items
            // after the dialog closes.
            await grid.Reload();
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can match frames between
        /// renders, and they must stay literal constants.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenDataGrid<ConditionalStyling>>(0);
            // No LoadData callback is bound, so the grid sorts and pages the in-memory items
            // itself, 10 rows per page.
            builder.AddAttribute(1, "Data", items);
            builder.AddAttribute(2, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(3, "AllowSorting", true);
            builder.AddAttribute(4, "AllowFiltering", false);
            builder.AddAttribute(5, "AllowPaging", true);
            builder.AddAttribute(6, "PageSize", 10);
            builder.AddAttribute(7, "PagerHorizontalAlign", HorizontalAlign.Center);
            builder.AddAttribute(8, "AllowColumnResize", true);
            builder.AddAttribute(9, "ShowPagingSummary", true);
            // A right-click on a row passes a DataGridCellMouseEventArgs that carries the row's
            // item.
            builder.AddAttribute(10, "CellContextMenu",
                EventCallback.Factory.Create<DataGridCellMouseEventArgs<ConditionalStyling>>(this,
                    new Action<DataGridCellMouseEventArgs<ConditionalStyling>>(OnCellContextMenu)));
            builder.AddAttribute(11, "AllowMultiColumnSorting", true);
            builder.AddAttribute(12, "ShowMultiColumnSortingIndex", true);
            builder.AddAttribute(13, "PagerAlwaysVisible", PagerAlwaysVisible);
            // With no rows there are no cells to right-click, so this div catches the context menu
            // with plain MouseEventArgs, which still allows Add.
            builder.AddAttribute(14, "EmptyTemplate", (RenderFragment)(empty =>
            {
                empty.OpenElement(0, "div");
                empty.AddAttribute(1, "class", "row");
                empty.AddAttribute(2, "oncontextmenu",
                    EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(OnCellContextMenu)));
                // Stops the browser's own context menu from opening over the Radzen menu.
                empty.AddEventPreventDefaultAttribute(3, "oncontextmenu", true);
                empty.AddMarkupContent(4, "<a>No records to display.</a>");
                empty.CloseElement();
            }));
            builder.AddAttribute(15, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<ConditionalStyling>>(0);
                columns.AddAttribute(1, "Property", "Operator");
                columns.AddAttribute(2, "Title", "Operator");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ConditionalStyling>>(3);
                columns.AddAttribute(4, "Property", "Value");
                columns.AddAttribute(5, "Title", "Value");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ConditionalStyling>>(6);
                columns.AddAttribute(7, "Property", "BackgroundColor");
                columns.AddAttribute(8, "Title", "Background Color");
                // Shows the colour text painted in that same colour, for example "red" on a red
                // background.
                columns.AddAttribute(9, "Template", (RenderFragment<ConditionalStyling>)(item => cell =>
                {
                    cell.OpenElement(0, "span");
                    cell.AddAttribute(1, "style", "background-color: " + item.BackgroundColor + ";");
                    cell.AddContent(2, item.BackgroundColor);
                    cell.CloseElement();
                }));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ConditionalStyling>>(10);
                columns.AddAttribute(11, "Property", "FontColor");
                columns.AddAttribute(12, "Title", "Font Color");
                columns.AddAttribute(13, "Template", (RenderFragment<ConditionalStyling>)(item => cell =>
                {
                    cell.OpenElement(0, "span");
                    cell.AddAttribute(1, "style", "color: " + item.FontColor + ";");
                    cell.AddContent(2, item.FontColor);
                    cell.CloseElement();
                }));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<ConditionalStyling>>(14);
                columns.AddAttribute(15, "Property", "Style");
                columns.AddAttribute(16, "Title", "Style");
                columns.AddAttribute(17, "Template", (RenderFragment<ConditionalStyling>)(item => cell =>
                {
                    cell.OpenElement(0, "span");
                    // The raw Style string is used as the span's CSS, so the cell previews the
                    // style it lists.
                    cell.AddAttribute(1, "style", item.Style);
                    cell.AddContent(2, item.Style);
                    cell.CloseElement();
                }));
                columns.CloseComponent();
            }));
            // Stores the grid instance for ReloadAsync and for the reload in ShowDialogAsync.
            builder.AddComponentReferenceCapture(16, value => grid = (RadzenDataGrid<ConditionalStyling>)value);
            builder.CloseComponent();
        }

        void OnCellContextMenu(MouseEventArgs args)
        {
            // True only for a row click. A click on the empty template gives plain MouseEventArgs
            // and hides Edit, Delete and View.
            var hasRowData = args is DataGridCellMouseEventArgs<global::FensaNor.CentralizedDatabaseSystem.Domain.Grids.ConditionalStyling>;

            ContextMenuService.Open(args, ds => menu =>
            {
                menu.OpenComponent<RadzenMenu>(0);
                menu.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this,
                    e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<ConditionalStyling>, e)));
                menu.AddAttribute(2, "ChildContent", (RenderFragment)(menuItems =>
                {
                    menuItems.OpenComponent<RadzenMenuItem>(0);
                    menuItems.AddAttribute(1, "Text", "Add ...");
                    // Boxed ints, unboxed again in OnMenuItemClickAsync, so they must stay int.
                    menuItems.AddAttribute(2, "Value", (object)0);
                    menuItems.AddAttribute(3, "Icon", "note_add");
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(4);
                    menuItems.AddAttribute(5, "Text", "Edit ...");
                    menuItems.AddAttribute(6, "Value", (object)1);
                    menuItems.AddAttribute(7, "Icon", "description");
                    menuItems.AddAttribute(8, "Visible", hasRowData);
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(9);
                    menuItems.AddAttribute(10, "Text", "Delete ...");
                    menuItems.AddAttribute(11, "Value", (object)2);
                    menuItems.AddAttribute(12, "Icon", "delete");
                    menuItems.AddAttribute(13, "Visible", hasRowData);
                    menuItems.CloseComponent();

                    menuItems.OpenComponent<RadzenMenuItem>(14);
                    menuItems.AddAttribute(15, "Text", "View ...");
                    menuItems.AddAttribute(16, "Value", (object)3);
                    menuItems.AddAttribute(17, "Icon", "launch");
                    menuItems.AddAttribute(18, "Visible", hasRowData);
                    menuItems.CloseComponent();
                }));
                menu.CloseComponent();
            });
        }

        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<global::FensaNor.CentralizedDatabaseSystem.Domain.Grids.ConditionalStyling> args, MenuItemEventArgs e)
        {
            // An unboxing cast, which works only because every item Value is a boxed int.
            var menuAction = (int)e.Value;
            if (menuAction == 0)
            {
                // Add starts from a new ConditionalStyling that the dialog fills in. It joins the
                // collection only if the dialog returns true.
                await ShowDialogAsync(new()
                {

                }, menuAction, "Add");
            }
            else if (menuAction == 1)
            {
                // Edit, Delete and View all act on the clicked row's own item.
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
        }
    }
}
#pragma warning restore 1591
