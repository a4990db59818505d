/*
 * Shows a chart's series in a paged Radzen grid and lets the user add, edit, delete or view them
 * from a right-click menu. A right-click on a cell, or on the empty-state row when there are no
 * series, opens a menu whose item values 0 to 3 are passed to OnMenuItemClickAsync and on to
 * ShowDialogAsync. That method opens a dialog, changes Chart.ChartSeries directly when the dialog
 * returns true, posts a notification and reloads the grid. The grid reference is captured during
 * rendering, so ReloadAsync and ShowDialogAsync work only after the first render.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public class ChartSeriesDataGrid: ComponentBase
{
    /// <summary>
    /// Set by the reference capture in BuildRenderTree; it stays null until the component has
    /// rendered once.
    /// </summary>
    RadzenDataGrid<ChartSeries> grid;
    /// <summary>
    /// Holds the same collection as Chart.ChartSeries, so rows added or removed through the chart
    /// appear after grid.Reload. It is assigned only in OnInitialized, so a later change to the
    /// Chart parameter does not reach the grid.
    /// </summary>
    IEnumerable<ChartSeries> items;

    [Inject] IServiceProvider ServiceProvider { get; set; }
    [Inject] CentralizedDatabaseSystem.Notifications.BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject] DialogService DialogService { get; set; }
    [Inject] ContextMenuService ContextMenuService { get; set; }

    [Parameter] public Chart Chart { get; set; }
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter] public bool PagerAlwaysVisible { get; set; }
    [Parameter] public IEnumerable<string> Types { get; set; }
    public CommonFilter CommonFilter { get; set; }
    public int Count { get; set; }

    protected override void OnInitialized()
    {
        items = Chart.ChartSeries;
    }

    /// <summary>
    /// Returns the grid to its first page, with the true argument asking for a reload of the data.
    /// </summary>
    public Task ReloadAsync() => grid.FirstPage(true);

    private void HandleException(Exception ex)
    {
        BrinotroNotificationService.NotifyException(ex);
    }

    /// <summary>
    /// Takes the menu action code 0 add, 1 edit, 2 delete or 3 view, plus the row it applies to and
    /// the dialog title.
    /// </summary>
    private async Task ShowDialogAsync(ChartSeries data, int menuAction, string title )
    {
        // Closes the context menu before the dialog opens so it does not stay on screen behind it.
        ContextMenuService.Close();

        if (menuAction == 2)
        {
            // The confirmation dialog gets no parameters; it only supplies a yes or no result.
            var result = await DialogService.OpenAsync<GenericConfirmationDialog>(
                title,
                new Dictionary<string,
                object>{ },
                new DialogOptions
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                }
            );

            // The dialog result is dynamic, so only an explicit true counts; a cancelled or
            // dismissed dialog gives a non-true result and the row is kept.
            if (result == true)
            {
                Chart.ChartSeries.Remove(data);
                BrinotroNotificationService.NotifyItemDeleted();
            }
        }
        else
        {
            // The dialog receives the row, the action code, the whole chart and the allowed types,
            // so one dialog serves add, edit and view.
            var result = await DialogService.OpenAsync<ChartSeriesDialog>(
                title,
                new Dictionary<string, object> 
                { 
                    { "Item", data }, 
                    { "MenuAction", menuAction },
                    { "Chart", Chart },
                    { "Types", Types }
                },
                CentralizedDatabaseSystem.Shared.Constants.Constant.DialogOptions
            );

            if (result == true)
            {
                try
                {
                    // A new series is added to the chart only after the dialog confirms. For
                    // actions 1 and 3, a true result is reported as an update without changing the
                    // collection here.
                    if (menuAction == 0)
                    {
                        Chart.ChartSeries.Add(data);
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
        }
        
        // Runs after every dialog, confirmed or not, so the grid picks up any change made to the
        // shared collection.
        await grid.Reload();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        // Sequence numbers in this tree are fixed per position so Blazor can diff renders; new
        // elements need numbers that are not used anywhere else.
        builder.OpenComponent<RadzenDataGrid<ChartSeries>>(4);
        builder.AddComponentParameter(5, "Data", items);
        builder.AddComponentParameter(6, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(7, "AllowSorting", false);
        builder.AddComponentParameter(8, "AllowFiltering", false);
        builder.AddComponentParameter(9, "AllowPaging", true);
        builder.AddComponentParameter(10, "PageSize", 10);
        builder.AddComponentParameter(11, "PagerHorizontalAlign", HorizontalAlign.Center);
        builder.AddComponentParameter(12, "ColumnWidth", "20px");
        builder.AddComponentParameter(13, "AllowColumnResize", false);
        builder.AddComponentParameter(14, "ShowPagingSummary", true);
        builder.AddComponentParameter(15, "CellContextMenu",
            EventCallback.Factory.Create<DataGridCellMouseEventArgs<ChartSeries>>(this, args => OnCellContextMenu(args)));
        builder.AddComponentParameter(16, "AllowMultiColumnSorting", true);
        builder.AddComponentParameter(17, "ShowMultiColumnSortingIndex", true);
        builder.AddComponentParameter(18, "PagerAlwaysVisible", PagerAlwaysVisible);
        // Shown when there are no rows. Right-clicking it calls OnCellContextMenu with plain
        // MouseEventArgs, so only the Add item is visible.
        builder.AddAttribute(19, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
        {
            emptyBuilder.OpenElement(20, "div");
            emptyBuilder.AddAttribute(21, "class", "row");
            emptyBuilder.AddAttribute(22, "oncontextmenu",
                EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
            // Suppresses the browser's own context menu so only the Radzen menu appears.
            emptyBuilder.AddEventPreventDefaultAttribute(23, "oncontextmenu", true);
            emptyBuilder.AddMarkupContent(24, "<a>No records to display.</a>");
            emptyBuilder.CloseElement();
        }));
        builder.AddAttribute(25, "Columns", (RenderFragment)(columnsBuilder =>
        {
            // Each AddColumn call uses four sequence numbers from its start value, so starts are
            // spaced by five. For example, 26 uses 26 to 29 and the next call starts at 31.
            AddColumn(columnsBuilder, 26, "Title", "Title");
            AddColumn(columnsBuilder, 31, "ChartType", "ChartType");
            AddColumn(columnsBuilder, 36, "GroupProperty", "GroupProperty");
            AddColumn(columnsBuilder, 41, "CategoryProperty", "CategoryProperty");
            AddColumn(columnsBuilder, 46, "ValueProperty", "ValueProperty");
            AddColumn(columnsBuilder, 51, "Transform", "Transform");
            AddColumn(columnsBuilder, 56, "Sequence", "Sequence");
            AddColumn(columnsBuilder, 61, "Smooth", "Smooth");
            AddColumn(columnsBuilder, 66, "LineType", "LineType");
            AddColumn(columnsBuilder, 71, "MarkerType", "MarkerType");

            columnsBuilder.OpenComponent<RadzenDataGridColumn<ChartSeries>>(76);
            columnsBuilder.AddComponentParameter(77, "Property", "Color");
            columnsBuilder.AddComponentParameter(78, "Title", "Color");
            columnsBuilder.AddComponentParameter(79, "Width", "20px");
            // Colours each cell with its own Color string as the background and also shows that
            // string as text.
            columnsBuilder.AddAttribute(80, "Template", (RenderFragment<ChartSeries>)(item => templateBuilder =>
            {
                templateBuilder.OpenElement(81, "span");
                templateBuilder.AddAttribute(82, "style", "background-color: " + item.Color + ";");
                templateBuilder.AddContent(83, item.Color);
                templateBuilder.CloseElement();
            }));
            columnsBuilder.CloseComponent();

            AddColumn(columnsBuilder, 85, "ValueFormatString", "ValueFormatString");
            AddColumn(columnsBuilder, 90, "Type", "Type");
            AddColumn(columnsBuilder, 95, "ScaleDivision", "Scale");
            AddColumn(columnsBuilder, 100, "AllowRemark", "Allow Remark");
        }));
        // Stores the rendered grid instance so ReloadAsync and ShowDialogAsync can call it.
        builder.AddComponentReferenceCapture(104, value => grid = (RadzenDataGrid<ChartSeries>)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Adds a plain 20px column bound to one ChartSeries property. It uses sequence through
    /// sequence + 3.
    /// </summary>
    private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title)
    {
        builder.OpenComponent<RadzenDataGridColumn<ChartSeries>>(sequence);
        builder.AddComponentParameter(sequence + 1, "Property", property);
        builder.AddComponentParameter(sequence + 2, "Title", title);
        builder.AddComponentParameter(sequence + 3, "Width", "20px");
        builder.CloseComponent();
    }

    void OnCellContextMenu(MouseEventArgs args)
    {

        // Cell right-clicks come as DataGridCellMouseEventArgs that carry the row, while the empty
        // template passes base MouseEventArgs; this flag hides the row actions in the second case.
        var hasRowData = args is DataGridCellMouseEventArgs<ChartSeries>;
        ContextMenuService.Open(args, ds => menuBuilder =>
        {
            menuBuilder.OpenComponent<RadzenMenu>(105);
            menuBuilder.AddComponentParameter(106, "Click",
                EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<ChartSeries>, e)));
            menuBuilder.AddAttribute(107, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                itemsBuilder.OpenComponent<RadzenMenuItem>(108);
                itemsBuilder.AddComponentParameter(109, "Text", "Add ...");
                // Value is an object parameter, so the code is boxed here and cast back to int in
                // OnMenuItemClickAsync.
                itemsBuilder.AddComponentParameter(110, "Value", (object)0);
                itemsBuilder.AddComponentParameter(111, "Icon", "note_add");
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<RadzenMenuItem>(113);
                itemsBuilder.AddComponentParameter(114, "Text", "Edit ...");
                itemsBuilder.AddComponentParameter(115, "Value", (object)1);
                itemsBuilder.AddComponentParameter(116, "Icon", "description");
                itemsBuilder.AddComponentParameter(117, "Visible", hasRowData);
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<RadzenMenuItem>(119);
                itemsBuilder.AddComponentParameter(120, "Text", "Delete ...");
                itemsBuilder.AddComponentParameter(121, "Value", (object)2);
                itemsBuilder.AddComponentParameter(122, "Icon", "delete");
                itemsBuilder.AddComponentParameter(123, "Visible", hasRowData);
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<RadzenMenuItem>(125);
                itemsBuilder.AddComponentParameter(126, "Text", "View ...");
                itemsBuilder.AddComponentParameter(127, "Value", (object)3);
                itemsBuilder.AddComponentParameter(128, "Icon", "launch");
                itemsBuilder.AddComponentParameter(129, "Visible", hasRowData);
                itemsBuilder.CloseComponent();
            }));
            menuBuilder.CloseComponent();
        });
    }

    /// <summary>
    /// Maps the clicked code to a dialog call. Add starts from a new empty ChartSeries, and the
    /// other actions use the right-clicked row from args.Data.
    /// </summary>
    async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<ChartSeries> args, MenuItemEventArgs e)
    {
        int menuAction = (int)e.Value;
        if (menuAction == 0)
        {
            await ShowDialogAsync(new ChartSeries(), menuAction, "Add");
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
    }
}
