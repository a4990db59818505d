/*
 * Shows gas chromatography anomaly events in a hand-built Radzen data grid and loads rows on
 * demand through a mediator query whenever the virtualized grid asks for a window of rows. The
 * date window comes from one of two places. A fixed DateTime parameter pins it to one day.
 * Otherwise an external date filter supplies it: the component subscribes to the filter's change
 * event after first render and unsubscribes in Dispose. Right-clicking a cell or the empty area
 * opens a context menu built from the user's write permission and whether a row was hit. A chosen
 * item flows through OnMenuItemClickAsync into ShowDialogAsync, which opens a dialog and, after an
 * acknowledgement, reloads the grid. Failures in loading and dialog flows are reported through the
 * notification service instead of being thrown.
 */
using Brinotro.Core.Domain.Results;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections
{
    public partial class GasChromatographyAnomalyEventDataGrid : ComponentBase, IDisposable
    {
        /// <summary>
        /// Query window read by LoadDataAsync. It is one instance mutated in place by OnInitialized
        /// and OnDateFilterChangedAsync, never replaced. When neither source sets it, Start and End
        /// stay null and the query goes out with null dates.
        /// </summary>
        private readonly DateRange dateRange = new();
        private bool isLoading;
        /// <summary>
        /// Total number of events the last query matched, not the number of rows held in data.
        /// </summary>
        private int count;
        /// <summary>
        /// Current window of rows; null until the first successful load.
        /// </summary>
        private IEnumerable<GasChromatographyAnomalyEvent>? data;
        /// <summary>
        /// Filled by the reference capture in BuildRenderTree, so it is null until the grid has
        /// rendered once; every reload and refresh goes through it.
        /// </summary>
        private RadzenDataGrid<GasChromatographyAnomalyEvent>? grid;

        /// <summary>
        /// When set, the grid is pinned to a one-day window starting at this value and
        /// DateRangeFilter is never subscribed.
        /// </summary>
        [Parameter]
        public DateTime? DateTime { get; set; }

        /// <summary>
        /// Used only when DateTime is null; the code checks it for null before subscribing or
        /// unsubscribing.
        /// </summary>
        [Parameter]
        public IDateFilterComponent DateRangeFilter { get; set; }

        [Inject]
        private IScopedMediator Mediator { get; set; } = default!;
        [Inject]
        private IStringLocalizer<Resource> StringLocalizer { get; set; } = default!;
        [Inject]
        private DialogService DialogService { get; set; } = default!;
        [Inject]
        private ContextMenuService ContextMenuService { get; set; } = default!;
        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;
        [Inject]
        private ICommonHelper CommonHelper { get; set; } = default!;
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;
        [Inject]
        private IAuthorizationService AuthorizationService { get; set; } = default!;

        protected override void OnInitialized()
        {
            if (DateTime is not null)
            {
                dateRange.Start = DateTime;
                // Example: a DateTime at midnight gives End of 23:59:59.999 the same day, so the
                // inclusive window covers exactly that day. A DateTime with a time part gives 24
                // hours from that time, less one millisecond.
                dateRange.End = DateTime.Value.AddDays(1).AddMilliseconds(-1);
            }
        }
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            // By the end of the first render the grid reference has been captured, which
            // OnDateFilterChangedAsync dereferences when the filter fires.
            if (firstRender)
            {
                if (DateTime is null && DateRangeFilter is not null)
                {
                    // Removing before adding means the handler is never attached twice, so one
                    // date change cannot trigger two reloads.
                    DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
                    DateRangeFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are constants that Blazor's diffing relies on; each must stay
            // unique and unchanged across renders, including inside the nested fragments.
            builder.OpenComponent<RadzenDataGrid<GasChromatographyAnomalyEvent>>(0);
            builder.AddAttribute(1, "class", "h-[calc(100vh-var(--top-header-height))] md:h-[calc(100vh-var(--top-header-height)-260px)]");
            // The grid calls LoadDataAsync with skip, top and sort arguments whenever it needs
            // rows; that method refills the Data and Count values passed below.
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
            builder.AddAttribute(13, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent>>(this, OnCellContextMenu));
            // Paging is off and virtualization on, so rows arrive in Skip/Top windows requested as
            // the user scrolls.
            builder.AddAttribute(14, "AllowPaging", false);
            builder.AddAttribute(15, "AllowVirtualization", true);
            builder.AddAttribute(16, "ShowPagingSummary", true);
            builder.AddAttribute(17, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
            {
                emptyBuilder.OpenElement(18, "div");
                emptyBuilder.AddAttribute(19, "class", "row h-100 vw-100");
                // Plain MouseEventArgs are passed from the empty area, so OnCellContextMenu sees
                // no row and offers only row-independent items.
                emptyBuilder.AddAttribute(20, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, args => OnCellContextMenu(args)));
                // Suppresses the browser's own context menu so only the Radzen one appears.
                emptyBuilder.AddEventPreventDefaultAttribute(21, "oncontextmenu", true);
                emptyBuilder.AddMarkupContent(22, "<p class=\"no-record-to-display\">No records to display.</p>");
                emptyBuilder.CloseElement();
            }));
            builder.AddAttribute(23, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(24);
                columns.AddAttribute(25, "CssClass", "center-grid-content");
                columns.AddAttribute(26, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(27, "Property", "EventTime");
                columns.AddAttribute(28, "Title", (string)StringLocalizer["EventTime"]);
                columns.AddAttribute(29, "Width", "60px");
                // Initial newest-first order; this sort reaches LoadDataAsync in args.Sorts on the
                // first load.
                columns.AddAttribute(30, "SortOrder", (SortOrder?)SortOrder.Descending);
                columns.AddAttribute(31, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(32, context.EventTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(34);
                columns.AddAttribute(35, "CssClass", "center-grid-content");
                columns.AddAttribute(36, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(37, "Property", "StartTime");
                columns.AddAttribute(38, "Title", (string)StringLocalizer["StartTime"]);
                columns.AddAttribute(39, "Width", "60px");
                columns.AddAttribute(40, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(41, context.StartTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(43);
                columns.AddAttribute(44, "CssClass", "center-grid-content");
                columns.AddAttribute(45, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(46, "Property", "EndTime");
                columns.AddAttribute(47, "Title", (string)StringLocalizer["EndTime"]);
                columns.AddAttribute(48, "Width", "60px");
                columns.AddAttribute(49, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(50, context.EndTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(52);
                columns.AddAttribute(53, "CssClass", "center-grid-content");
                columns.AddAttribute(54, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(55, "Property", "Duration");
                columns.AddAttribute(56, "Title", (string)StringLocalizer["Duration"]);
                columns.AddAttribute(57, "Width", "50px");
                columns.AddAttribute(58, "Sortable", false);
                // Replaces the plain title with two lines, the localized name and the HH:MM unit
                // hint.
                columns.AddAttribute(59, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.AddContent(60, (string)StringLocalizer["Duration"]);
                    header.AddMarkupContent(61, " <br> HH:MM");
                }));
                columns.AddAttribute(62, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(63, FormatTimeOfDay(context.Duration))));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(65);
                columns.AddAttribute(66, "CssClass", "center-grid-content");
                columns.AddAttribute(67, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(68, "Property", "GasChromatographyAnomalyEventDetail.ComponentName");
                columns.AddAttribute(69, "Title", (string)StringLocalizer["Component"]);
                columns.AddAttribute(70, "Width", "50px");
                columns.AddAttribute(71, "Sortable", false);
                columns.AddAttribute(72, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(73, context.GasChromatographyAnomalyEventDetail.ComponentName)));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(75);
                columns.AddAttribute(76, "CssClass", "center-grid-content");
                columns.AddAttribute(77, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(78, "Property", "GasChromatographyAnomalyEventDetail.ComponentName");
                columns.AddAttribute(79, "Title", (string)StringLocalizer["Value"]);
                columns.AddAttribute(80, "Width", "50px");
                columns.AddAttribute(81, "Sortable", false);
                columns.AddAttribute(82, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                    cell.AddContent(83, context.GasChromatographyAnomalyEventDetail.ComponentValue)));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(85);
                columns.AddAttribute(86, "CssClass", "center-grid-content");
                columns.AddAttribute(87, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(88, "Property", "AcknowledgementStatus");
                columns.AddAttribute(89, "Title", (string)StringLocalizer["AcknowledgementStatus"]);
                columns.AddAttribute(90, "Width", "80px");
                columns.AddAttribute(91, "Template", (RenderFragment<GasChromatographyAnomalyEvent>)(context => cell =>
                {
                    // Only Acknowledged gets the green badge; any other status is plain text. In
                    // both cases the enum name is the localization key.
                    if (context.AcknowledgementStatus == AcknowledgementStatus.Acknowledged)
                    {
                        cell.OpenElement(92, "div");
                        cell.AddAttribute(93, "class", "badge badge-success");
                        cell.AddContent(94, (string)StringLocalizer[context.AcknowledgementStatus.ToString()]);
                        cell.CloseElement();
                    }
                    else
                    {
                        cell.AddContent(95, (string)StringLocalizer[context.AcknowledgementStatus.ToString()]);
                    }
                }));
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<GasChromatographyAnomalyEvent>>(97);
                columns.AddAttribute(98, "HeaderCssClass", "center-grid-title");
                columns.AddAttribute(99, "Property", "Remark");
                columns.AddAttribute(100, "Title", (string)StringLocalizer["Remark"]);
                columns.AddAttribute(101, "Width", "150px");
                columns.AddAttribute(102, "Sortable", false);
                columns.CloseComponent();
            }));
            // Captures the grid instance so the reload and refresh calls elsewhere can reach it.
            builder.AddComponentReferenceCapture(103, reference => grid = (RadzenDataGrid<GasChromatographyAnomalyEvent>)reference);
            builder.CloseComponent();
        }

        private async Task LoadDataAsync(LoadDataArgs args)
        {
            try
            {
                // The flag is set here and cleared on success and on failure. The grid shows its
                // loading state while the query runs.
                isLoading = true;

                // Sorts, filters, Skip and Top come from the grid; the dates come from the shared
                // window. IncludeCount asks for the total match count that the cast below reads.
                var request = new GasChromatographyAnomalyEventQuery
                {
                    SortDescriptors = args.Sorts,
                    FilterDescriptors = args.Filters,
                    FromDate = dateRange?.Start,
                    ToDate = dateRange?.End,
                    Skip = args.Skip,
                    Top = args.Top,
                    IncludeCount = true,
                };
                var response = await Mediator.SendAsync(request);
                // Count is every event the query matches, not only this window's rows, so the
                // grid's virtualization can reach the rest.
                count = (int)((CountedCollection<GasChromatographyAnomalyEvent>)response.Data).TotalCount.GetValueOrDefault();
                // Null entries are dropped, and the list is materialized once so the grid does not
                // re-enumerate the response.
                data = response.Data.Where(x => x is not null).ToList();

                isLoading = false;
            }
            catch (Exception ex)
            {
                // On failure data and count keep their previous values, so the grid keeps showing
                // the last loaded rows.
                isLoading = false;
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// menuAction uses the menu item Values: 0 confirms then acknowledges, 1 opens the
        /// acknowledgement dialog, 3 opens the audit trail. Refresh (2) never reaches here.
        /// </summary>
        private async Task ShowDialogAsync(GasChromatographyAnomalyEvent data, int menuAction, string title)
        {
            try
            {
                // Closes the context menu first so it does not stay open behind the dialog.
                ContextMenuService.Close();

                if (menuAction == 0)
                {
                    var confirmation = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>() { }, new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                    // The dialog result is compared to true, so closing the dialog without
                    // confirming skips the acknowledgement.
                    if (confirmation == true)
                    {
                        await AcknowledgeAsync(data);
                    }
                }
                else if (menuAction == 1)
                {
                    await DialogService.OpenAsync<GasChromatographyAnomalyEventAcknowledgementDialog>("Gas Chromatography Anomaly Event Acknowledgement", new Dictionary<string, object>() { { "GasChromatographyAnomalyEvent", data } }, new DialogOptions { Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;", Resizable = false, Draggable = false });
                    // Returning here skips the grid reload at the end of the method.
                    return;
                }
                else if (menuAction == 3)
                {
                    // The audit trail is looked up by the row's Id under this table name.
                    await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, object>() { { "Id", data.Id }, { "TableName", "GasChromatographyAnomalyEvent" } }, new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
                    return;
                }
                // Reached for action 0 whether or not it was confirmed. Reloading reruns
                // LoadDataAsync so the status column and menu visibility reflect the new state.
                await grid.Reload();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Exceptions are reported here rather than rethrown, so ShowDialogAsync still reloads the
        /// grid after a failed acknowledgement.
        /// </summary>
        private async Task AcknowledgeAsync(GasChromatographyAnomalyEvent data)
        {
            try
            {
                await Mediator.SendAsync(new AcknowledgeGasChromatographyAnomalyEventCommand { GasChromatographyAnomalyEvent = data });
                BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        private string FormatTimeOfDay(object value)
        {
            return CommonHelper.FormatTimeOfString(value);
        }
        /// <summary>
        /// Unsubscribing stops the filter from holding this component and calling into it after it
        /// has been removed.
        /// </summary>
        public void Dispose()
        {
            grid?.Dispose();
            if (DateRangeFilter is not null)
            {
                DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
            }
        }

        /// <summary>
        /// Copies the dates into the shared window instead of keeping the caller's instance, so
        /// later changes to that object do not alter queries.
        /// </summary>
        private async Task OnDateFilterChangedAsync(DateRange dateRange)
        {
            this.dateRange.Start = dateRange.Start;
            this.dateRange.End = dateRange.End;

            // Both grid calls run only after the window is updated, so the LoadDataAsync they
            // trigger reads the new dates.
            await grid.RefreshDataAsync();
            await grid.Reload();
        }

        async Task OnCellContextMenu(MouseEventArgs args)
        {
            // Checked here, as the menu opens: an AuthorizeView inside the context menu re-renders it without
            // end, and a check at start re-rendered the grid before it asked for its first rows.
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            var canWrite = (await AuthorizationService.AuthorizeAsync(user, "FaultDetection.ReadWrite")).Succeeded;
            // True only for a cell event whose row has an Id other than 0. Clicks from the empty
            // template pass plain MouseEventArgs and give false.
            var hasRowData = (args is DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent>) && ((args as DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent>).Data.Id != 0);
            GasChromatographyAnomalyEvent? data = null;

            if (hasRowData)
            {
                data = (args as DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent>)?.Data;
            }

            // The menu is rebuilt on every open from the canWrite, hasRowData and data values
            // captured above.
            ContextMenuService.Open(args, new RenderFragment<ContextMenuService>(menuService => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(104);
                // For empty-area clicks the cast yields null. Only Refresh is visible then, and it
                // does not read the row.
                menuBuilder.AddAttribute(105, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent>, e)));
                menuBuilder.AddAttribute(106, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Write items are added only for users who pass the FaultDetection.ReadWrite
                    // policy; everyone else sees only Refresh and History.
                    if (canWrite)
                    {
                    // The fragment is added with a null state, which it never reads.
                    itemsBuilder.AddContent(109, (RenderFragment<AuthenticationState>)(authenticationState => authorizedBuilder =>
                    {
                        authorizedBuilder.OpenComponent<RadzenMenuItem>(110);
                        authorizedBuilder.AddAttribute(111, "Text", "Acknowledge ...");
                        authorizedBuilder.AddAttribute(112, "Value", (object)0);
                        authorizedBuilder.AddAttribute(113, "Icon", "check");
                        // The && short-circuit keeps data from being dereferenced when no row was
                        // hit. An already acknowledged row hides this item.
                        authorizedBuilder.AddAttribute(114, "Visible", hasRowData && data.AcknowledgementStatus != AcknowledgementStatus.Acknowledged);
                        authorizedBuilder.CloseComponent();

                        authorizedBuilder.OpenComponent<RadzenMenuItem>(116);
                        authorizedBuilder.AddAttribute(117, "Text", "Chart ...");
                        authorizedBuilder.AddAttribute(118, "Value", (object)1);
                        authorizedBuilder.AddAttribute(119, "Icon", "assessment");
                        authorizedBuilder.AddAttribute(120, "Visible", hasRowData);
                        authorizedBuilder.CloseComponent();
                    }), null);
                    }

                    // Refresh is always visible, with or without a row.
                    itemsBuilder.OpenComponent<RadzenMenuItem>(122);
                    itemsBuilder.AddAttribute(123, "Text", "Refresh");
                    itemsBuilder.AddAttribute(124, "Value", (object)2);
                    itemsBuilder.AddAttribute(125, "Icon", "refresh");
                    itemsBuilder.CloseComponent();

                    itemsBuilder.OpenComponent<RadzenMenuItem>(127);
                    itemsBuilder.AddAttribute(128, "Text", "History...");
                    itemsBuilder.AddAttribute(129, "Value", (object)3);
                    itemsBuilder.AddAttribute(130, "Icon", "history");
                    // History needs a row because the audit trail is looked up by its Id.
                    itemsBuilder.AddAttribute(131, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                }));
                menuBuilder.CloseComponent();
            }));
        }

        /// <summary>
        /// args is null when the menu was opened from the empty area, but then only Refresh is
        /// visible, and it does not touch args.
        /// </summary>
        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<GasChromatographyAnomalyEvent> args, MenuItemEventArgs e)
        {
            // Unboxes the int Value set on each menu item; the numbers match those ShowDialogAsync
            // checks.
            var menuAction = (int)e.Value;

            if (menuAction == 0)//"Acknowledge"
            {
                await ShowDialogAsync(args.Data, menuAction, "Acknowledge");
            }
            else if (menuAction == 1)//"Chart"
            {
                await ShowDialogAsync(args.Data, menuAction, "Chart");
            }
            else if (menuAction == 2)//"Refresh"
            {
                await grid.Reload();
            }
            else if (menuAction == 3)//"History"
            {
                await ShowDialogAsync(args.Data, menuAction, "History");
            }
        }
    }
}
