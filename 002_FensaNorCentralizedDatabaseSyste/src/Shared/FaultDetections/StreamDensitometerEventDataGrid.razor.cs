/*
 * Shows stream densitometer fault events in a Radzen data grid that asks for its rows through the
 * scoped mediator, one virtualized window at a time, limited to a date range. The range is either
 * one day-long span built from the DateTime parameter or whatever the shared date filter last
 * raised; the filter is followed only when no DateTime is given. A right-click on a row, or on the
 * empty placeholder, opens a context menu whose numeric item values send control to
 * OnMenuItemClickAsync and then to ShowDialogAsync. From there the user can acknowledge an event
 * after confirming, open the acknowledgement dialog, view its audit trail, or reload the grid.
 */
using Brinotro.Core.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using Core = CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections
{
    public partial class StreamDensitometerEventDataGrid : ComponentBase, IDisposable
    {
        /// <summary>
        /// When set, this fixes the grid to a span starting at this moment, and the shared date
        /// filter is then ignored.
        /// </summary>
        [Parameter] public DateTime? DateTime { get; set; }
        /// <summary>
        /// Followed only when DateTime is null. Its OnDateRangeChanged event is subscribed after
        /// the first render and unsubscribed in Dispose.
        /// </summary>
        [Parameter] public IDateFilterComponent DateRangeFilter { get; set; }
        [Inject] private IScopedMediator Mediator { get; set; }
        [Inject] private DialogService DialogService { get; set; }
        [Inject] private IStringLocalizer<Shared.ResourceFiles.Resource> StringLocalizer { get; set; } = default!;
        [Inject] private ContextMenuService ContextMenuService { get; set; }
        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject] private ICommonHelper CommonHelper { get; set; }
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject] private IAuthorizationService AuthorizationService { get; set; }
        /// <summary>
        /// Holds the bounds sent as FromDate and ToDate on every query. The filter handler
        /// overwrites its Start and End rather than replacing the object.
        /// </summary>
        private DateRange dateRange = new DateRange();

        /// <summary>
        /// Bound to the grid's IsLoading. LoadDataAsync sets it and clears it again on both its
        /// success and failure paths.
        /// </summary>
        private bool isLoading;
        private int count;
        private IEnumerable<Core.Domain.FaultDetections.StreamDensitometerEvent> data;
        /// <summary>
        /// Filled by the component reference capture during the first render. Reload,
        /// RefreshDataAsync and Dispose all go through this reference.
        /// </summary>
        private RadzenDataGrid<Core.Domain.FaultDetections.StreamDensitometerEvent> grid;

        protected override void OnInitialized()
        {
            // End is one millisecond short of a full day after Start. A Start at 08:00:00.000
            // gives an End at 07:59:59.999 the next day. If Start is midnight, the range covers
            // exactly that calendar day.
            if (DateTime.HasValue)
            {
                dateRange.Start = DateTime;
                dateRange.End = dateRange.Start.Value.AddDays(1).AddMilliseconds(-1);
            }
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Subscribing only after the first render means the grid reference is already captured
            // when OnDateFilterChangedAsync calls into it.
            if (firstRender)
            {
                if (!DateTime.HasValue && DateRangeFilter != null)
                {
                    // Removing the handler first keeps it from being attached twice. A second
                    // attachment would load the grid twice for each filter change.
                    DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
                    DateRangeFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenDataGrid<Core.Domain.FaultDetections.StreamDensitometerEvent>>(0);
            // The height classes only size the grid. With virtualization on, the rows it asks for
            // depend on this visible height.
            builder.AddAttribute(1, "class", "h-[calc(100vh-var(--top-header-height))] md:h-[calc(100vh-var(--top-header-height)-260px)]");
            // With virtualization on and paging off, the grid calls LoadDataAsync with Skip and
            // Top for each window of rows it needs to draw.
            builder.AddAttribute(2, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddAttribute(3, "Data", data);
            builder.AddAttribute(4, "Count", count);
            // Rows are keyed by Id. The context menu also treats an Id of 0 as having no row.
            builder.AddAttribute(5, "KeyProperty", "Id");
            builder.AddAttribute(6, "IsLoading", isLoading);
            builder.AddAttribute(7, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(8, "AllowSorting", true);
            builder.AddAttribute(9, "AllowFiltering", false);
            builder.AddAttribute(10, "ColumnWidth", "200px");
            builder.AddAttribute(11, "AllowColumnResize", true);
            builder.AddAttribute(12, "AllowAlternatingRows", false);
            builder.AddAttribute(13, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<Core.Domain.FaultDetections.StreamDensitometerEvent>>(this, OnCellContextMenu));
            builder.AddAttribute(14, "AllowPaging", false);
            builder.AddAttribute(15, "AllowVirtualization", true);
            builder.AddAttribute(16, "ShowPagingSummary", true);
            builder.AddAttribute(17, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
            {
                // The placeholder takes the same context-menu handler as the cells. This way
                // Refresh is still reachable when a query returns no rows.
                emptyBuilder.OpenElement(18, "div");
                emptyBuilder.AddAttribute(19, "class", "row h-100 vw-100");
                emptyBuilder.AddAttribute(20, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, OnCellContextMenu));
                // Suppresses the browser's own context menu so that only the Radzen menu appears.
                emptyBuilder.AddEventPreventDefaultAttribute(21, "oncontextmenu", true);
                emptyBuilder.AddMarkupContent(22, "<p class=\"no-record-to-display\">No records to display.</p>");
                emptyBuilder.CloseElement();
            }));
            builder.AddAttribute(23, "Columns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<RadzenDataGridColumn<Core.Domain.FaultDetections.StreamDensitometerEvent>>(24);
                columnsBuilder.AddAttribute(25, "CssClass", "center-grid-content");
                columnsBuilder.AddAttribute(26, "HeaderCssClass", "center-grid-title");
                columnsBuilder.AddAttribute(27, "Property", "EventTime");
                columnsBuilder.AddAttribute(28, "Title", StringLocalizer["EventTime"].Value);
                columnsBuilder.AddAttribute(29, "Width", "60px");
                // EventTime is the only column with a default sort. It is newest first, so the
                // first LoadData call already carries this sort in args.Sorts.
                columnsBuilder.AddAttribute(30, "SortOrder", (SortOrder?)SortOrder.Descending);
                columnsBuilder.AddAttribute(31, "Template", (RenderFragment<Core.Domain.FaultDetections.StreamDensitometerEvent>)(context => cellBuilder =>
                {
                    // The stored time is converted with ToLocalTime before it is formatted to the
                    // minute. A time read as local time is converted as well.
                    cellBuilder.AddContent(32, context.EventTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<RadzenDataGridColumn<Core.Domain.FaultDetections.StreamDensitometerEvent>>(34);
                columnsBuilder.AddAttribute(35, "CssClass", "center-grid-content");
                columnsBuilder.AddAttribute(36, "HeaderCssClass", "center-grid-title");
                // The property path is nested and the column cannot be sorted, so the query never
                // gets a sort on this detail value.
                columnsBuilder.AddAttribute(37, "Property", "StreamDensitometerEventDetail.OnlineStreamValueDifference");
                columnsBuilder.AddAttribute(38, "Title", StringLocalizer["Value"].Value);
                columnsBuilder.AddAttribute(39, "Width", "50px");
                columnsBuilder.AddAttribute(40, "Sortable", false);
                columnsBuilder.AddAttribute(41, "Template", (RenderFragment<Core.Domain.FaultDetections.StreamDensitometerEvent>)(context => cellBuilder =>
                {
                    cellBuilder.AddContent(42, (object)context.StreamDensitometerEventDetail.OnlineStreamValueDifference);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<RadzenDataGridColumn<Core.Domain.FaultDetections.StreamDensitometerEvent>>(44);
                columnsBuilder.AddAttribute(45, "CssClass", "center-grid-content");
                columnsBuilder.AddAttribute(46, "HeaderCssClass", "center-grid-title");
                columnsBuilder.AddAttribute(47, "Property", "StreamDensitometerEventDetail.ThresholdUsed");
                columnsBuilder.AddAttribute(48, "Title", StringLocalizer["Threshold"].Value);
                columnsBuilder.AddAttribute(49, "Width", "50px");
                columnsBuilder.AddAttribute(50, "Sortable", false);
                columnsBuilder.AddAttribute(51, "Template", (RenderFragment<Core.Domain.FaultDetections.StreamDensitometerEvent>)(context => cellBuilder =>
                {
                    cellBuilder.AddContent(52, (object)context.StreamDensitometerEventDetail.ThresholdUsed);
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<RadzenDataGridColumn<Core.Domain.FaultDetections.StreamDensitometerEvent>>(54);
                columnsBuilder.AddAttribute(55, "CssClass", "center-grid-content");
                columnsBuilder.AddAttribute(56, "HeaderCssClass", "center-grid-title");
                columnsBuilder.AddAttribute(57, "Property", "AcknowledgementStatus");
                columnsBuilder.AddAttribute(58, "Title", StringLocalizer["AcknowledgementStatus"].Value);
                columnsBuilder.AddAttribute(59, "Width", "80px");
                columnsBuilder.AddAttribute(60, "Template", (RenderFragment<Core.Domain.FaultDetections.StreamDensitometerEvent>)(context => cellBuilder =>
                {
                    // Only Acknowledged gets the success badge. Every other status is shown as
                    // plain localized text, looked up by the enum name.
                    if (context.AcknowledgementStatus == Core.Domain.Acknowledgements.AcknowledgementStatus.Acknowledged)
                    {
                        cellBuilder.OpenElement(61, "div");
                        cellBuilder.AddAttribute(62, "class", "badge badge-success");
                        cellBuilder.AddContent(63, StringLocalizer[context.AcknowledgementStatus.ToString()].Value);
                        cellBuilder.CloseElement();
                    }
                    else
                    {
                        cellBuilder.AddContent(64, StringLocalizer[context.AcknowledgementStatus.ToString()].Value);
                    }
                }));
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<RadzenDataGridColumn<Core.Domain.FaultDetections.StreamDensitometerEvent>>(66);
                columnsBuilder.AddAttribute(67, "HeaderCssClass", "center-grid-title");
                columnsBuilder.AddAttribute(68, "Property", "Remark");
                columnsBuilder.AddAttribute(69, "Title", StringLocalizer["Remark"].Value);
                columnsBuilder.AddAttribute(70, "Width", "150px");
                columnsBuilder.AddAttribute(71, "Sortable", false);
                columnsBuilder.CloseComponent();
            }));
            // Stores the grid instance as it renders. Before this capture runs, grid is null.
            builder.AddComponentReferenceCapture(72, value => grid = (RadzenDataGrid<Core.Domain.FaultDetections.StreamDensitometerEvent>)value);
            builder.CloseComponent();
        }

        private async Task LoadDataAsync(LoadDataArgs args)
        {
            try
            {
                this.isLoading = true;

                // Sorts, filters and the virtualization window come straight from the grid's
                // arguments. The dates come from dateRange, whichever source last set it.
                var apiResult = await Mediator.SendAsync(new StreamDensitometerEventQuery
                {
                    SortDescriptors = args.Sorts,
                    FilterDescriptors = args.Filters,
                    FromDate = dateRange?.Start,
                    ToDate = dateRange?.End,
                    Skip = args.Skip,
                    Top = args.Top,
                    IncludeCount = true
                });

                // The count is every event the query matches, not only this window's rows. The
                // grid's virtualization uses it as the total item count.
                this.count = (int)((CountedCollection<Core.Domain.FaultDetections.StreamDensitometerEvent>)apiResult.Data).TotalCount.GetValueOrDefault();
                // Null entries are removed before binding. A Count from the total can therefore be
                // higher than the rows in this window.
                this.data = apiResult.Data.Where(x => x is not null).ToList();

                this.isLoading = false;
            }
            catch (Exception ex)
            {
                this.isLoading = false;
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Called both from grid cells, where args is a DataGridCellMouseEventArgs, and from the
        /// empty placeholder, where it is a plain MouseEventArgs. In the second case cellArgs is
        /// null.
        /// </summary>
        private async Task OnCellContextMenu(MouseEventArgs args)
        {
            // Checked here, as the menu opens: an AuthorizeView inside the context menu re-renders it without
            // end, and a check at start re-rendered the grid before it asked for its first rows.
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            var canWrite = (await AuthorizationService.AuthorizeAsync(user, "FaultDetection.ReadWrite")).Succeeded;
            var cellArgs = args as DataGridCellMouseEventArgs<Core.Domain.FaultDetections.StreamDensitometerEvent>;
            // A cell whose event has Id 0 is treated like a click outside any row. Row-specific
            // items are then hidden.
            bool hasRowData = cellArgs is not null && cellArgs.Data.Id != 0;
            Core.Domain.FaultDetections.StreamDensitometerEvent data = null;
            if (hasRowData)
            {
                data = cellArgs.Data;
            }

            // Each menu item's Value is an integer from 0 to 3. OnMenuItemClickAsync maps these
            // values to actions, so the two places must stay in step.
            ContextMenuService.Open(args, menuService => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(73);
                // The menu sends along the original cell arguments, which may be null. This is
                // safe only because every item that reads args.Data is hidden when there is no
                // row.
                menuBuilder.AddAttribute(74, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(cellArgs, e)));
                menuBuilder.AddAttribute(75, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Users without the ReadWrite policy do not get the Acknowledge and Chart
                    // items at all. Refresh and History are still offered.
                    if (canWrite)
                    {
                    // The fragment is rendered with a null AuthenticationState, which its body
                    // never reads. The policy check has already been done above.
                    itemsBuilder.AddContent(78, (RenderFragment<AuthenticationState>)(authenticationState => authorizedBuilder =>
                    {
                        authorizedBuilder.OpenComponent<RadzenMenuItem>(79);
                        authorizedBuilder.AddAttribute(80, "Text", "Acknowledge ...");
                        authorizedBuilder.AddAttribute(81, "Value", (object)0);
                        authorizedBuilder.AddAttribute(82, "Icon", "check");
                        // Acknowledge is offered only for a real row that is not already
                        // acknowledged. A second acknowledgement cannot be started from this menu.
                        authorizedBuilder.AddAttribute(83, "Visible", hasRowData && data.AcknowledgementStatus != Core.Domain.Acknowledgements.AcknowledgementStatus.Acknowledged);
                        authorizedBuilder.CloseComponent();

                        authorizedBuilder.OpenComponent<RadzenMenuItem>(85);
                        authorizedBuilder.AddAttribute(86, "Text", "Chart ...");
                        authorizedBuilder.AddAttribute(87, "Value", (object)1);
                        authorizedBuilder.AddAttribute(88, "Icon", "assessment");
                        authorizedBuilder.AddAttribute(89, "Visible", hasRowData);
                        authorizedBuilder.CloseComponent();
                    }), null);
                    }

                    itemsBuilder.OpenComponent<RadzenMenuItem>(91);
                    itemsBuilder.AddAttribute(92, "Text", "Refresh");
                    itemsBuilder.AddAttribute(93, "Value", (object)2);
                    itemsBuilder.AddAttribute(94, "Icon", "refresh");
                    itemsBuilder.CloseComponent();

                    itemsBuilder.OpenComponent<RadzenMenuItem>(96);
                    itemsBuilder.AddAttribute(97, "Text", "History...");
                    itemsBuilder.AddAttribute(98, "Value", (object)3);
                    itemsBuilder.AddAttribute(99, "Icon", "history");
                    // History needs a row id for the audit trail, so it is hidden on the empty
                    // placeholder.
                    itemsBuilder.AddAttribute(100, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                }));
                menuBuilder.CloseComponent();
            });
        }

        private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<Core.Domain.FaultDetections.StreamDensitometerEvent> args, MenuItemEventArgs e)
        {
            // Value is unboxed straight to int. Any item whose Value is not a boxed int would
            // throw here.
            int menuAction = (int)e.Value;
            if (menuAction == 0)
            {
                await ShowDialogAsync(args.Data, menuAction, "Acknowledge");
            }
            else if (menuAction == 1)
            {
                await ShowDialogAsync(args.Data, menuAction, "Chart");
            }
            else if (menuAction == 2)
            {
                // Refresh works without row data. It is the only action that can run when args is
                // null.
                await grid.Reload();
            }
            else if (menuAction == 3)
            {
                await ShowDialogAsync(args.Data, menuAction, "History");
            }
        }

        private async Task ShowDialogAsync(Core.Domain.FaultDetections.StreamDensitometerEvent data, int menuAction, string title)
        {
            try
            {
                // The context menu is closed before any dialog opens, so the menu does not stay
                // over the dialog.
                ContextMenuService.Close();


                if (menuAction is 0)
                {
                    // Only a dialog result of exactly true starts the acknowledgement. A false,
                    // null or closed dialog skips the command.
                    if (await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(), new DialogOptions()
                    {
                        Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                        Resizable = true,
                        Draggable = true
                    }) is true)
                    {
                        // After this branch, whether the user confirmed or not, control falls
                        // through to grid.Reload. A confirmed acknowledgement therefore shows its
                        // new status right away.
                        await AcknowledgeAsync(data);
                    };
                }

                else if (menuAction is 1)
                {
                    // The title passed in is not used here. The dialog gets a fixed title and the
                    // whole event object, full screen and not movable.
                    await DialogService.OpenAsync<StreamDensitometerEventAcknowledgementDialog>(
                        "Stream Densitometer Event Acknowledgement",
                        new Dictionary<string, object>
                        {
                            {"StreamDensitometerEvent", data },
                        }, new DialogOptions()
                        {
                            Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;",
                            Resizable = false,
                            Draggable = false
                        });
                    // The early return means closing this dialog does not reload the grid.
                    return;
                }

                else if (menuAction is 3)
                {
                    // The audit trail is looked up by the event's Id and its type name as the
                    // table name.
                    await DialogService.OpenAsync<AuditTrailTable>(title,
                    new Dictionary<string, object>()
                    {
                        {"Id", data.Id},
                        {"TableName", nameof(Core.Domain.FaultDetections.StreamDensitometerEvent)},
                    }, new DialogOptions()
                    {
                        Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                        Resizable = true,
                        Draggable = true
                    });
                    return;
                }

                // Reached only from the Acknowledge branch, or for an action value other than 1 or
                // 3.
                await grid.Reload();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        private async Task AcknowledgeAsync(Core.Domain.FaultDetections.StreamDensitometerEvent data)
        {
            try
            {
                // The whole event object is sent in the command. Any failure is reported here and
                // not passed back, so the caller still reloads the grid afterwards.
                await Mediator.SendAsync(new AcknowledgeStreamDensitometerEventCommand
                {
                    StreamDensitometerEvent = data
                });

                BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        public void Dispose()
        {
            // The grid may still be null if the component is disposed before its first render.
            grid?.Dispose();
            if (DateRangeFilter != null)
            {
                // This runs even if the handler was never attached, for example when DateTime was
                // set. Removing a handler that is not attached has no effect.
                DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
            }
        }

        /// <summary>
        /// Raised by the shared filter and subscribed only when no DateTime parameter is set.
        /// </summary>
        private async Task OnDateFilterChangedAsync(DateRange dateRange)
        {
            // The bounds are copied into this component's own DateRange instead of keeping the
            // filter's instance. Later changes to the filter's object therefore do not leak in
            // until the event fires again.
            this.dateRange.Start = dateRange.Start;
            this.dateRange.End = dateRange.End;

            // The grid's data is refreshed and then reloaded, in that order. Either way the next
            // LoadDataAsync uses the new bounds.
            await grid.RefreshDataAsync();
            await grid.Reload();
        }
    }
}
