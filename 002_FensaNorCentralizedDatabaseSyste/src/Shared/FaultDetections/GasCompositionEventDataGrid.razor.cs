/*
 * Shows gas composition events in a virtualized Radzen grid built by hand in BuildRenderTree,
 * fetching each window of rows through the mediator for the current date range whenever the grid
 * asks for data. The range is either fixed to one day by the DateTime parameter or taken from a
 * shared date filter, whose change event rewrites dateRange and reloads the grid. A right-click
 * opens a context menu whose items depend on the user's write permission and on whether a real row
 * was hit. A chosen item is dispatched by its integer value to a confirmation, chart or history
 * dialog, or to a reload, and a confirmed acknowledgement sends a command and then reloads the
 * grid.
 */
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using MediatR;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using BlazorPro.BlazorSize;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Notifications;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections;
public partial class GasCompositionEventDataGrid : ComponentBase, IDisposable
{
    [Inject] private IStringLocalizer<Resource> StringLocalizer { get; set; } = default!;
    /// <summary>
    /// When set, pins the grid to the single day starting at this value, and the date filter's
    /// change event is never subscribed.
    /// </summary>
    [Parameter] public DateTime? DateTime { get; set; }
    /// <summary>
    /// Shared filter whose OnDateRangeChanged event drives reloads; it may be null, and both places
    /// that subscribe or unsubscribe check for that.
    /// </summary>
    [Parameter] public IDateFilterComponent DateRangeFilter { get; set; }
    [Inject] private IScopedMediator Mediator { get; set; } = default!;
    [Inject] private DialogService DialogService { get; set; } = default!;
    [Inject] private ContextMenuService ContextMenuService { get; set; } = default!;
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;
    [Inject] private ICommonHelper CommonHelper { get; set; } = default!;
    [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;
    [Inject] private IAuthorizationService AuthorizationService { get; set; } = default!;

    /// <summary>
    /// Read by every LoadDataAsync call; the filter handler overwrites its Start and End in place
    /// instead of replacing the object, so the next query always sees the latest bounds.
    /// </summary>
    private DateRange dateRange = new DateRange();
    /// <summary>
    /// Bound to the grid's IsLoading; LoadDataAsync sets it before the query and clears it on both
    /// success and failure, so the spinner cannot stay on after an error.
    /// </summary>
    private bool isLoading;

    protected override void OnInitialized()
    {
        //If the DateTime own homepage is pass in the DateTime, then set the dateRange to the DateTime
        if (DateTime != null)
        {
            dateRange.Start = DateTime;
            // Makes the range cover the whole day inclusively: a value at 00:00 gives an end of
            // 23:59:59.999 the same day, so no event from the next midnight is included.
            dateRange.End = DateTime.Value.AddDays(1).AddMilliseconds(-1);
        }
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        if (firstRender)
        {
            // Only the unpinned grid listens to the filter, and only after the first render, once
            // the grid reference exists for the handler to reload.
            if (DateTime == null)
            {
                if (DateRangeFilter != null)
                {
                    // Removing before adding keeps the handler attached exactly once, even if this
                    // path runs again for the same filter.
                    DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
                    DateRangeFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
                }
            }
        }
    }

    /// <summary>
    /// Total matching events, fed to the grid's Count so virtualization can size the scroll area;
    /// data holds only the currently requested window.
    /// </summary>
    private int count;
    private IEnumerable<GasCompositionEvent> data;
    /// <summary>
    /// Set by the reference capture at the end of BuildRenderTree; it is null until the first
    /// render, and Reload and RefreshDataAsync are called on it without a check.
    /// </summary>
    RadzenDataGrid<GasCompositionEvent> grid;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are hard-coded and must stay unique and unchanged per position so
        // Blazor's diffing matches frames between renders.
        builder.OpenComponent<RadzenDataGrid<GasCompositionEvent>>(0);
        builder.AddAttribute(1, "class", "h-[calc(100vh-var(--top-header-height))] md:h-[calc(100vh-var(--top-header-height)-260px)]");
        // The grid calls this on first load, on scroll, on sort changes and on Reload; each call
        // replaces data and count.
        builder.AddAttribute(2, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
        builder.AddAttribute(3, "Data", data);
        builder.AddAttribute(4, "Count", count);
        builder.AddAttribute(5, "KeyProperty", "Id");
        builder.AddAttribute(6, "IsLoading", isLoading);
        builder.AddAttribute(7, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(8, "AllowSorting", true);
        builder.AddAttribute(9, "AllowFiltering", false);
        builder.AddAttribute(10, "ColumnWidth", "200px");
        builder.AddAttribute(11, "AllowColumnResize", true);
        builder.AddAttribute(12, "AllowAlternatingRows", false);
        builder.AddAttribute(13, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<GasCompositionEvent>>(this, args => OnCellContextMenu(args)));
        builder.AddAttribute(14, "AllowPaging", false);
        // With paging off and virtualization on, the grid requests rows in Skip/Top windows as the
        // user scrolls, rather than by page.
        builder.AddAttribute(15, "AllowVirtualization", true);
        builder.AddAttribute(16, "ShowPagingSummary", true);
        // Keeps a right-click target when there are no rows, so Refresh is still reachable; it
        // passes a plain MouseEventArgs, which makes hasRowData false.
        builder.AddAttribute(17, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
        {
            emptyBuilder.OpenElement(18, "div");
            emptyBuilder.AddAttribute(19, "class", "row h-100 vw-100");
            emptyBuilder.AddAttribute(20, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
            // Suppresses the browser's own context menu so only the Radzen menu appears.
            emptyBuilder.AddEventPreventDefaultAttribute(21, "oncontextmenu", true);
            emptyBuilder.AddMarkupContent(22, "<p class=\"no-record-to-display\">No records to display.</p>");
            emptyBuilder.CloseElement();
        }));
        builder.AddAttribute(23, "Columns", (RenderFragment)(columnsBuilder =>
        {
            columnsBuilder.OpenComponent<RadzenDataGridColumn<GasCompositionEvent>>(24);
            columnsBuilder.AddAttribute(25, "CssClass", "center-grid-content");
            columnsBuilder.AddAttribute(26, "HeaderCssClass", "center-grid-title");
            columnsBuilder.AddAttribute(27, "Property", "EventTime");
            columnsBuilder.AddAttribute(28, "Title", StringLocalizer["EventTime"].Value);
            columnsBuilder.AddAttribute(29, "Width", "60px");
            // Default sort is newest first; the sort reaches the query through args.Sorts.
            columnsBuilder.AddAttribute(30, "SortOrder", (SortOrder?)SortOrder.Descending);
            columnsBuilder.AddAttribute(31, "Template", (RenderFragment<GasCompositionEvent>)(context => cellBuilder =>
            {
                // Converted with ToLocalTime, so the shown time follows the time zone of the
                // process running the component.
                cellBuilder.AddContent(32, context.EventTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
            }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<RadzenDataGridColumn<GasCompositionEvent>>(33);
            columnsBuilder.AddAttribute(34, "CssClass", "center-grid-content");
            columnsBuilder.AddAttribute(35, "HeaderCssClass", "center-grid-title");
            // The property path identifies the column; because Sortable is false it is never sent
            // as a sort descriptor.
            columnsBuilder.AddAttribute(36, "Property", "GasCompositionEventDetail.Total");
            columnsBuilder.AddAttribute(37, "Title", StringLocalizer["Value"].Value);
            columnsBuilder.AddAttribute(38, "Width", "50px");
            columnsBuilder.AddAttribute(39, "Sortable", false);
            columnsBuilder.AddAttribute(40, "Template", (RenderFragment<GasCompositionEvent>)(context => cellBuilder =>
            {
                cellBuilder.AddContent(41, context.GasCompositionEventDetail.Total);
            }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<RadzenDataGridColumn<GasCompositionEvent>>(42);
            columnsBuilder.AddAttribute(43, "CssClass", "center-grid-content");
            columnsBuilder.AddAttribute(44, "HeaderCssClass", "center-grid-title");
            columnsBuilder.AddAttribute(45, "Property", "AcknowledgementStatus");
            columnsBuilder.AddAttribute(46, "Title", StringLocalizer["AcknowledgementStatus"].Value);
            columnsBuilder.AddAttribute(47, "Width", "80px");
            columnsBuilder.AddAttribute(48, "Template", (RenderFragment<GasCompositionEvent>)(context => cellBuilder =>
            {
                // Only acknowledged rows get the success badge; every other status is plain text.
                if (context.AcknowledgementStatus == AcknowledgementStatus.Acknowledged)
                {
                    cellBuilder.OpenElement(49, "div");
                    cellBuilder.AddAttribute(50, "class", "badge badge-success");
                    // The enum name is used as the resource key, so each status needs a matching
                    // entry in Resource to be translated.
                    cellBuilder.AddContent(51, StringLocalizer[context.AcknowledgementStatus.ToString()].Value);
                    cellBuilder.CloseElement();
                }
                else
                {
                    cellBuilder.AddContent(52, StringLocalizer[context.AcknowledgementStatus.ToString()].Value);
                }
            }));
            columnsBuilder.CloseComponent();

            columnsBuilder.OpenComponent<RadzenDataGridColumn<GasCompositionEvent>>(53);
            columnsBuilder.AddAttribute(54, "HeaderCssClass", "center-grid-title");
            columnsBuilder.AddAttribute(55, "Property", "Remark");
            columnsBuilder.AddAttribute(56, "Title", StringLocalizer["Remark"].Value);
            columnsBuilder.AddAttribute(57, "Width", "150px");
            columnsBuilder.AddAttribute(58, "Sortable", false);
            columnsBuilder.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(59, value => grid = (RadzenDataGrid<GasCompositionEvent>)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the query from the grid's sort and window arguments plus the shared date range and
    /// asks for a total count, which the cast below needs in order to read TotalCount.
    /// </summary>
    private async Task LoadDataAsync(LoadDataArgs args)
    {
        try
        {
            isLoading = true;
            var result = await Mediator.SendAsync(new GasCompositionEventQuery
            {
                SortDescriptors = args.Sorts,
                FilterDescriptors = args.Filters,
                FromDate = dateRange?.Start,
                ToDate = dateRange?.End,
                Skip = args.Skip,
                Top = args.Top,
                IncludeCount = true,
            });

            // count is every event the query matches, not only this window's rows.
            count = (int)((CountedCollection<GasCompositionEvent>)result.Data).TotalCount.GetValueOrDefault();
            // Null rows are dropped and the result is materialized, so the grid enumerates a fixed
            // list.
            data = result.Data.Where(x => x != null).ToList();
            isLoading = false;
        }
        catch (Exception ex)
        {
            isLoading = false;
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// menuAction uses the menu item values: 0 acknowledge, 1 chart, 3 history; refresh (2) is
    /// handled by the click handler and never arrives here.
    /// </summary>
    private async Task ShowDialogAsync(GasCompositionEvent data, int menuAction, string title)
    {
        try
        {
            ContextMenuService.Close();
            if (int.Equals(menuAction, 0))
            {
                // When 0, "acknowledge" is clicked from the context menu
                var result = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(), new DialogOptions() { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                // Any close other than a true result, such as cancel or the close icon, skips the
                // command.
                if (result == true)
                {
                    await AcknowledgeAsync(data);
                }
            }
            else if (int.Equals(menuAction, 1))
            {
                // When 1, "Chart" is clicked from the context menu
                await DialogService.OpenAsync<GasCompositionEventDataGridAcknowledgementDialog>("Gas Composition Event Acknowledgement", new Dictionary<string, object>()
                {
                    ["GasCompositionEvent"] = data
                }, new DialogOptions() { Style = $"height:100vh;width:100vw;padding:0px; border-radius:0 !important;", Resizable = false, Draggable = false });
                // The chart and history dialogs change nothing, so they return before the reload.
                return;
            }
            else if (int.Equals(menuAction, 3))
            {
                // When 3, "Audit Trail" is clicked from the context menu
                await DialogService.OpenAsync<AuditTrailTable>($"{title}", new Dictionary<string, object>
                {
                    ["Id"] = data.Id,
                    ["TableName"] = "GasCompositionEvent",
                }, new DialogOptions() { Style = $"min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                return;
            }

            // Reached for action 0 whether or not the user confirmed, so the grid reloads and
            // shows any new status.
            await grid.Reload();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// The command's result is discarded, so the success message appears whenever SendAsync returns
    /// without throwing; a thrown error is reported and the caller still reloads.
    /// </summary>
    private async Task AcknowledgeAsync(GasCompositionEvent data)
    {
        try
        {
            _ = await Mediator.SendAsync(new AcknowledgeGasCompositionEventCommand
            {
                GasCompositionEvent = data
            });

            BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Unsubscribing stops a filter that outlives this component from calling into a disposed grid.
    /// </summary>
    public void Dispose()
    {
        grid?.Dispose();
        if (DateRangeFilter != null)
            DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
    }

    private async Task OnDateFilterChangedAsync(DateRange dateRange)
    {
        // Copies the bounds into the existing range object that LoadDataAsync reads, instead of
        // keeping the event's instance.
        this.dateRange.Start = dateRange.Start;
        this.dateRange.End = dateRange.End;

        // Refreshes the grid and then reloads it, which makes it call LoadDataAsync again with the
        // new bounds.
        await grid.RefreshDataAsync();
        await grid.Reload();
    }

    /// <summary>
    /// Resolves the permission and the clicked row once, then opens a menu whose items close over
    /// those values.
    /// </summary>
    async Task OnCellContextMenu(MouseEventArgs args)
    {
        // Checked here, as the menu opens: an AuthorizeView inside the context menu re-renders it without
        // end, and a check at start re-rendered the grid before it asked for its first rows.
        var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
        // Only users passing the FaultDetection.ReadWrite policy see the Acknowledge and Chart
        // items.
        var canWrite = (await AuthorizationService.AuthorizeAsync(user, "FaultDetection.ReadWrite")).Succeeded;
        // True only for a grid-cell click on a row with a non-zero Id; the empty-area handler
        // passes a plain MouseEventArgs, which fails the type test.
        bool hasRowData = args is DataGridCellMouseEventArgs<GasCompositionEvent> gridData && (args as DataGridCellMouseEventArgs<GasCompositionEvent>)!.Data.Id != 0;
        GasCompositionEvent data = default;

        if (hasRowData)
            data = (args as DataGridCellMouseEventArgs<GasCompositionEvent>)!.Data;

        // The menu is rebuilt on every open, so its visibility reflects the permission and row
        // state at the moment of this click.
        ContextMenuService.Open(args, ds => menuBuilder =>
        {
            menuBuilder.OpenComponent<RadzenMenu>(0);
            // The cast yields null for empty-area clicks; Refresh, the only item visible there,
            // never reads args.
            menuBuilder.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync((args as DataGridCellMouseEventArgs<GasCompositionEvent>)!, e)));
            menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                if (canWrite)
                {
                // The fragment is invoked with a null authentication state; its items read only
                // the captured canWrite, hasRowData and data.
                itemsBuilder.AddContent(5, (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
                {
                    authorizedBuilder.OpenComponent<RadzenMenuItem>(6);
                    authorizedBuilder.AddAttribute(7, "Text", "Acknowledge ...");
                    authorizedBuilder.AddAttribute(8, "Value", 0);
                    authorizedBuilder.AddAttribute(9, "Icon", "check");
                    // hasRowData is tested first, so data is read only when a row was hit; already
                    // acknowledged rows hide this item.
                    authorizedBuilder.AddAttribute(10, "Visible", hasRowData && !int.Equals(data.AcknowledgementStatus, AcknowledgementStatus.Acknowledged));
                    authorizedBuilder.CloseComponent();

                    authorizedBuilder.OpenComponent<RadzenMenuItem>(11);
                    authorizedBuilder.AddAttribute(12, "Text", "Chart ...");
                    authorizedBuilder.AddAttribute(13, "Value", 1);
                    authorizedBuilder.AddAttribute(14, "Icon", "assessment");
                    authorizedBuilder.AddAttribute(15, "Visible", hasRowData);
                    authorizedBuilder.CloseComponent();
                }), null);
                }

                // Refresh has no Visible condition, so it is shown for every click, with or
                // without a row.
                itemsBuilder.OpenComponent<RadzenMenuItem>(16);
                itemsBuilder.AddAttribute(17, "Text", "Refresh");
                itemsBuilder.AddAttribute(18, "Value", 2);
                itemsBuilder.AddAttribute(19, "Icon", "refresh");
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<RadzenMenuItem>(20);
                itemsBuilder.AddAttribute(21, "Text", "History...");
                itemsBuilder.AddAttribute(22, "Value", 3);
                itemsBuilder.AddAttribute(23, "Icon", "history");
                // History needs a row but not write permission, so read-only users can still open
                // the audit trail.
                itemsBuilder.AddAttribute(24, "Visible", hasRowData);
                itemsBuilder.CloseComponent();
            }));
            menuBuilder.CloseComponent();
        });
    }

    /// <summary>
    /// Dispatches on the clicked item's Value, set as an int on each menu item; any other value
    /// does nothing.
    /// </summary>
    private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<GasCompositionEvent> args, MenuItemEventArgs e)
    {
        // Acknowledgement
        if (int.Equals((int)e.Value, 0))
            await ShowDialogAsync(args.Data, (int)e.Value, "Acknowledge");
        else if (int.Equals((int)e.Value, 1))
            await ShowDialogAsync(args.Data, (int)e.Value, "Chart");
        else if (int.Equals((int)e.Value, 2)) // refresh
            await grid.Reload();
        else if (int.Equals((int)e.Value, 3))
            await ShowDialogAsync(args.Data, (int)e.Value, "History");
    }
}
