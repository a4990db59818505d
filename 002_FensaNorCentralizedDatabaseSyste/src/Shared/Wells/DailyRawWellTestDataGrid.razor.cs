/*
 * Shows the daily raw well test readings for one well in a Radzen data grid, in one of two modes
 * set by IsCalculateWellTest. In list mode the grid scrolls by virtualization and sorts on the
 * server. It also toggles between MPFM and Surface readings and offers add, edit, delete, view and
 * history through a right-click menu that leads to ShowDialogAsync. In calculate mode it shows 96
 * rows a page, charts the readings and lets the user pick a contiguous time range by checkboxes.
 * That range is averaged and, once confirmed, saved. Rows arrive only through the grid's LoadData
 * callback into LoadDataAsync, which fills the data and count fields read by the header, chart and
 * selection logic. Most actions end by reloading through the captured grid reference.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Localization;
using OneOf;
using OneOf.Types;
using Radzen;
using Radzen.Blazor;
using BlazorPro.BlazorSize;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using Double = System.Double;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using AuditTrailAction = CentralizedDatabaseSystemODataService.Brinotro.Core.Domain.AuditTrails.Action;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using Brinotro.Core.Domain.Results;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public class DailyRawWellTestDataGrid : ComponentBase, IDisposable
    {
        /// <summary>
        /// Rows of the current page as last loaded, with null entries removed. It is null until the
        /// first load, so render code reading it before then must guard, as BuildRenderTree does.
        /// </summary>
        private IEnumerable<DailyRawWellTest> data;
        /// <summary>
        /// Rows ticked in calculate mode. The header and CalculateAverageAsync read the first
        /// item's start and the last item's end as the chosen window, so the order of this list
        /// matters. SelectRow sorts it by start time when it extends a range.
        /// </summary>
        private IList<DailyRawWellTest> selectedDailyRawWellTests = new List<DailyRawWellTest>();
        /// <summary>
        /// Total number of matching rows reported by the query. It is passed to the grid as Count
        /// so paging and virtualization know the full size, not just the page held in data.
        /// </summary>
        private int count;
        private bool isLoading;
        /// <summary>
        /// Set by the reference capture in BuildContent and null until the first render has
        /// completed. It may only be used from event handlers or after-render code.
        /// </summary>
        private RadzenDataGrid<DailyRawWellTest> grid;
        /// <summary>
        /// When false, the context menu drops Add, Edit and Delete for every user. When true, those
        /// items depend on the user's write permission.
        /// </summary>
        private bool isEditable = true;
        /// <summary>
        /// Flipped by the header button in calculate mode. When true, BuildContent renders the
        /// chart above the grid.
        /// </summary>
        private bool showDataPoints;

        /// <summary>
        /// Views over data, one for each of the five chart series. Rows whose reading is null are
        /// left out, so a line skips them instead of plotting a zero. Each view is filtered again
        /// every time the chart reads it, and it needs data to be loaded.
        /// </summary>
        private IEnumerable<DailyRawWellTest> whpData => data.Where(x => x.WHP is not null);
        private IEnumerable<DailyRawWellTest> whtData => data.Where(x => x.WHT is not null);
        private IEnumerable<DailyRawWellTest> gasTestRateData => data.Where(x => x.GasTestRate is not null);
        private IEnumerable<DailyRawWellTest> condyTestRateData => data.Where(x => x.CondyTestRate is not null);
        private IEnumerable<DailyRawWellTest> produceWaterData => data.Where(x => x.ProduceWater is not null);

        /// <summary>
        /// Kind of readings the query asks for. ToggleMPFMAsync flips it between MPFM and Surface,
        /// and the Confidence column is shown only when it isn't MPFM.
        /// </summary>
        [Parameter]
        public RawWellTestTypeEnum RawWellTestType { get; set; } = RawWellTestTypeEnum.Surface;

        /// <summary>
        /// Used as the grid's render key and stamped on the averaged result that
        /// CalculateAverageAsync saves.
        /// </summary>
        [Parameter]
        public long DailyWellTestId { get; set; }

        [Parameter]
        public string WellName { get; set; }

        [Parameter]
        public string WellTestName { get; set; }

        /// <summary>
        /// Owning view that is reloaded after the validation dialog from menu action 7 closes. It
        /// may be null, in which case that reload is skipped.
        /// </summary>
        [Parameter]
        public WellTestValidationManagement WellTestValidationManagement { get; set; }

        /// <summary>
        /// Date filter that LoadDataAsync uses when Date isn't set.
        /// </summary>
        [Parameter]
        public DateRange DateRange { get; set; }

        [Inject]
        private DialogService DialogService { get; set; }

        [Inject]
        private ContextMenuService ContextMenuService { get; set; }

        [Inject]
        public BrinotroNotificationService BrinotroNotificationService { get; set; }

        [Inject]
        private IScopedMediator Mediator { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IAuthorizationService AuthorizationService { get; set; }

        /// <summary>
        /// Entry point for a parent: it switches the well filter and reloads the grid, which calls
        /// LoadDataAsync again with the new WellName. A failure is shown as a notification rather
        /// than thrown to the caller.
        /// </summary>
        public async Task ReloadAsync(string wellName)
        {
            try
            {
                WellName = wellName;
                await grid?.Reload();
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }
        }

        /// <summary>
        /// Runs one context-menu action on a row. menuAction uses the same codes as the menu item
        /// values built in OnCellContextMenu. Actions that can change data end by reloading the
        /// grid, while the two history actions return early. Any exception ends in a notification.
        /// </summary>
        public async Task ShowDialogAsync(DailyRawWellTest data, int menuAction, string title)
        {
            try
            {
                // The menu is closed first so it doesn't stay open over the dialog.
                ContextMenuService.Close();
                // Delete (2): the row is deleted only when the confirmation dialog returns true.
                // Any other result, such as a cancel or a closed dialog, skips the command.
                if (menuAction == 2)
                {
                    var result = await DialogService.OpenAsync<GenericConfirmationDialog>(
                        title,
                        new Dictionary<string, object>(),
                        new DialogOptions()
                        {
                            Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                            Resizable = true,
                            Draggable = true
                        });

                    if (result is true)
                    {
                        await Mediator.SendAsync(new DeleteDailyRawWellTestCommand { DailyRawWellTest = data });
                        BrinotroNotificationService.NotifyItemDeleted();
                    }
                }
                else if (menuAction == 5)
                {
                    // History (5): audit entries filtered to this row's Id in the DailyRawWellTest
                    // table. It only displays, so the reload at the end is skipped.
                    await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, object> { { "Id", data.Id }, { "TableName", nameof(DailyRawWellTest) } }, new DialogOptions()
                    {
                        Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                        Resizable = true,
                        Draggable = true
                    });
                    return;
                }
                else if (menuAction == 6)
                {
                    // Deletion history (6) needs no row, which is why it is called with null data.
                    // It lists the delete actions recorded for the whole table.
                    await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, object> { { nameof(AuditTrailTable.Action), AuditTrailAction.Delete }, { "TableName", nameof(DailyRawWellTest) } }, new DialogOptions()
                    {
                        Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                        Resizable = true,
                        Draggable = true
                    });
                    return;
                }
                else if (menuAction == 8)
                {
                    // Rename (8): on a true result only the row's well name and display date are
                    // sent with the command, not the row itself.
                    var result = await DialogService.OpenAsync<UpdateWellTestNameDialog>(title, new Dictionary<string, object> { { "Item", data }, { "MenuAction", menuAction } }, Constant.DialogOptions);
                    if (result is true)
                    {
                        try
                        {
                            isLoading = true;
                            await Mediator.SendAsync(new UpdateWellTestNameCommand
                            {
                                WellName = data.WellName,
                                Date = data.DateUI
                            });
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                        finally { isLoading = false; }
                    }
                }
                else
                {
                    // Add (0), Edit (1), View (3) and any other code share this dialog, which
                    // receives the row and the action code. On a true result, the same instance
                    // that was passed to the dialog is upserted.
                    var result = await DialogService.OpenAsync<DailyRawWellTestDialog>(title, new Dictionary<string, object> { { nameof(DailyRawWellTestDialog.Item), data }, { nameof(DailyRawWellTestDialog.MenuAction), menuAction } }, Constant.DialogOptions);
                    if (result is true)
                    {
                        try
                        {
                            isLoading = true;
                            // Both branches send the same upsert, and the Id only picks the
                            // notification. A row whose Id isn't above zero reports as created; a
                            // loaded row with a positive Id reports as updated.
                            if (data.AsIEntity().Id > 0)
                            {
                                await Mediator.SendAsync(new UpsertDailyRawWellTestCommand { DailyRawWellTest = data });
                                BrinotroNotificationService.NotifyItemUpdated();
                            }
                            else
                            {
                                await Mediator.SendAsync(new UpsertDailyRawWellTestCommand { DailyRawWellTest = data });
                                BrinotroNotificationService.NotifyItemCreated();
                            }
                        }
                        finally { isLoading = false; }
                    }
                }

                // Reached after delete, rename, add, edit and view, whether confirmed or not, so
                // the grid queries again after each of these dialogs.
                await grid.Reload();
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }
        }

        /// <summary>
        /// In calculate mode, the first render starts a load once the grid reference exists. This
        /// fetches the rows, and with them the test summary at the top, right after the view first
        /// appears.
        /// </summary>
        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && IsCalculateWellTest)
            {
                return grid.Reload();
            }

            return Task.CompletedTask;
        }

        [Parameter]
        public bool IsCalculateWellTest { get; set; }

        [Parameter]
        public DateTime? Date { get; set; }

        [Inject]
        private ICommonHelper CommonHelper { get; set; }

        [Inject]
        private IStringLocalizer<Resource> StringLocalizer { get; set; }

        /// <summary>
        /// LoadData handler for the grid. It turns the grid's paging, sort and filter arguments
        /// into one DailyRawWellTestQuery sent through the mediator, then stores the page and the
        /// total count for the grid to render.
        /// </summary>
        private async Task LoadDataAsync(LoadDataArgs args)
        {
            try
            {
                // Bound to the grid's IsLoading attribute, so the grid shows its busy state until
                // the result is stored.
                isLoading = true;
                var dateRange = DateRange;
                // A set Date narrows the query to that single day, with Start and End both equal
                // to it, whatever DateRange holds. With neither set, both bounds go out as null.
                if (Date is not null)
                {
                    dateRange = new DateRange
                    {
                        Start = Date,
                        End = Date
                    };
                }

                var result = await Mediator.SendAsync(new DailyRawWellTestQuery
                {
                    WellName = WellName,
                    WellTestName = WellTestName,
                    SortDescriptors = args.Sorts,
                    Skip = args.Skip,
                    Top = args.Top,
                    FilterDescriptors = args.Filters,
                    RawWellTestType = RawWellTestType,
                    FromDate = dateRange?.Start,
                    ToDate = dateRange?.End
                });

                // The result's Data is cast to CountedCollection to read the total across all
                // pages, and a null total counts as 0. If Data is some other type, the cast throws
                // and the error is only shown as a notification.
                count = (int)((CountedCollection<DailyRawWellTest>)result.Data).TotalCount.GetValueOrDefault();
                // Null entries are dropped and the rest copied to a list that render code can
                // enumerate many times.
                data = result.Data.Where(x => x is not null).ToList();
                isLoading = false;
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }
        }

        /// <summary>
        /// Asks the owning validation view to reload all its grids. Does nothing when no owner was
        /// passed.
        /// </summary>
        private async Task ReloadAllGridAsync()
        {
            if (WellTestValidationManagement is null) return;
            await WellTestValidationManagement.ReloadAsync();
        }

        /// <summary>
        /// Single formatting path for start times, durations and chart axis labels, handed to the
        /// common helper.
        /// </summary>
        private string FormatTimeOfDay(object value)
        {
            return CommonHelper.FormatTimeOfString(value);
        }

        /// <summary>
        /// Switches between the two reading types (any other value becomes MPFM) and reloads.
        /// LoadDataAsync then queries the new type, and BuildColumns adds or removes the Confidence
        /// column.
        /// </summary>
        private Task ToggleMPFMAsync()
        {
            RawWellTestType = RawWellTestType == RawWellTestTypeEnum.MPFM ? RawWellTestTypeEnum.Surface : RawWellTestTypeEnum.MPFM;
            return grid.Reload();
        }

        /// <summary>
        /// Disposes the captured grid when this component is removed.
        /// </summary>
        public void Dispose()
        {
            grid.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Drawn once the readings are there: the start time and duration come from them, and the
            // descriptions lay out only the items they hold at their first render.
            if (IsCalculateWellTest && data?.Any() == true)
            {
                // Summary of the test: the well, the test name, the date and the time span covered
                // by the loaded rows.
                builder.OpenComponent<AntDesign.Descriptions>(0);
                builder.AddAttribute(1, "Bordered", true);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(items =>
                {
                    AddDescriptionItem(items, 3, "Well", content => content.AddContent(0, WellName));
                    AddDescriptionItem(items, 4, "WellTestName", content => content.AddContent(0, WellTestName));
                    // Date.Value requires Date to be set, as it is when menu action 7 opens this
                    // component in calculate mode.
                    AddDescriptionItem(items, 5, StringLocalizer["TestStartDate"], content => content.AddContent(0, Date.Value.ToString("d")));
                    // The start time is the earliest TestStartTime among the loaded rows.
                    AddDescriptionItem(items, 6, StringLocalizer["TestStartTime"], content => content.AddContent(0, FormatTimeOfDay(data.OrderBy(x => x.TestStartTime).FirstOrDefault().TestStartTime)));
                    // Duration runs from the earliest start to the end of the row that starts
                    // last. Rows starting 06:00, 06:15 and 06:30, the last ending 06:45, give
                    // 00:45. Only the loaded page counts.
                    AddDescriptionItem(items, 7, StringLocalizer["Duration"], content => content.AddContent(0, FormatTimeOfDay(data.OrderBy(x => x.TestStartTime).LastOrDefault().TestEndTime - data.OrderBy(x => x.TestStartTime).FirstOrDefault().TestStartTime)));
                }));
                builder.CloseComponent();
                builder.AddMarkupContent(8, "<br>");
            }

            // The layout splits the view into a header holding the title and buttons and a content
            // area holding the chart and grid, each built by its own method.
            builder.OpenComponent<AntDesign.Layout>(9);
            builder.AddAttribute(10, "Style", "height:100%;");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<AntDesign.Header>(12);
                layout.AddAttribute(13, "ChildContent", new RenderFragment(BuildHeader));
                layout.CloseComponent();
                layout.OpenComponent<AntDesign.Content>(14);
                layout.AddAttribute(15, "Style", "height:100%;");
                layout.AddAttribute(16, "ChildContent", new RenderFragment(BuildContent));
                layout.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the toolbar: a title or the selected range on the left, and the buttons for the
        /// current mode on the right.
        /// </summary>
        private void BuildHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-3");
            // List mode shows a fixed title. Calculate mode shows the selected window from the
            // first selected row's start to the last one's end, and nothing when no row is
            // selected.
            if (!IsCalculateWellTest)
            {
                builder.AddMarkupContent(4, "<span>Raw Well Test</span>");
            }
            else if (selectedDailyRawWellTests.Count > 0)
            {
                builder.OpenElement(5, "span");
                builder.AddContent(6, "Selected From ");
                builder.AddContent(7, FormatTimeOfDay(selectedDailyRawWellTests.First().TestStartTime));
                builder.AddContent(8, " To ");
                builder.AddContent(9, FormatTimeOfDay(selectedDailyRawWellTests.Last().TestEndTime));
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "col-9 float-right align-items-center text-right");
            builder.OpenComponent<AntDesign.Space>(12);
            builder.AddAttribute(13, "Size", (OneOf<string, (string, string)>)"middle");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(space =>
            {
                // List mode only: the MPFM switch and an Add button.
                if (!IsCalculateWellTest)
                {
                    space.OpenComponent<AntDesign.SpaceItem>(15);
                    space.AddAttribute(16, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<RadzenLabel>(17);
                        item.AddAttribute(18, "Text", "MPFM");
                        item.CloseComponent();
                        item.OpenComponent<RadzenSwitch>(19);
                        item.AddAttribute(20, "Value", RawWellTestType == RawWellTestTypeEnum.MPFM);
                        // The switch's new bool is not used. ToggleMPFMAsync flips the current
                        // type, and the Value above is rebuilt from it on the next render.
                        item.AddAttribute(21, "Change", EventCallback.Factory.Create<bool>(this, new Func<Task>(ToggleMPFMAsync)));
                        item.CloseComponent();
                    }));
                    space.CloseComponent();

                    space.OpenComponent<AntDesign.SpaceItem>(22);
                    space.AddAttribute(23, "ChildContent", (RenderFragment)(item =>
                    {
                        // The Add button renders only for users who meet the
                        // WellAllocation.ReadWrite policy; others see nothing in this slot.
                        item.OpenComponent<AuthorizeView>(24);
                        item.AddAttribute(25, "Policy", "WellAllocation.ReadWrite");
                        item.AddAttribute(26, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorized =>
                            AddIconButton(authorized, 27, "plus-circle", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(AddNewAsync)), "Add")));
                        item.CloseComponent();
                    }));
                    space.CloseComponent();
                }

                if (IsCalculateWellTest)
                {
                    // The calculate button appears only when at least one row is selected, since
                    // CalculateAverageAsync reads the first and last selected rows.
                    if (selectedDailyRawWellTests.Count > 0)
                    {
                        space.OpenComponent<AntDesign.SpaceItem>(28);
                        space.AddAttribute(29, "ChildContent", (RenderFragment)(item =>
                            AddIconButton(item, 30, "calculator", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CalculateAverageAsync)), "Calculate Average Values")));
                        space.CloseComponent();
                    }

                    space.OpenComponent<AntDesign.SpaceItem>(31);
                    space.AddAttribute(32, "ChildContent", (RenderFragment)(item =>
                        AddIconButton(
                            item,
                            33,
                            "line-chart",
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => { showDataPoints = !showDataPoints; }),
                            showDataPoints ? "<a>Hide Data Points</a>" : "<a>Show Data Points</a>")));
                    space.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds the optional chart and the grid, whose settings differ between the two modes.
        /// </summary>
        private void BuildContent(RenderTreeBuilder builder)
        {
            if (showDataPoints)
            {
                builder.OpenComponent<RadzenChart>(0);
                builder.AddAttribute(1, "Style", "height: 100%;");
                builder.AddAttribute(2, "ChildContent", new RenderFragment(BuildChart));
                builder.CloseComponent();
                builder.AddMarkupContent(3, "<br>");
            }

            // The grid fetches its rows by calling LoadData with its paging and sort arguments.
            // LoadDataAsync fills data and count, which are passed back in here as Data and Count
            // on the next render.
            builder.OpenComponent<RadzenDataGrid<DailyRawWellTest>>(4);
            builder.AddAttribute(5, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
            builder.AddAttribute(6, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, new Func<LoadDataArgs, Task>(LoadDataAsync)));
            builder.AddAttribute(7, "Data", data);
            builder.AddAttribute(8, "class", "rz-grid-table-small");
            builder.AddAttribute(9, "Count", count);
            builder.AddAttribute(10, "IsLoading", isLoading);
            builder.AddAttribute(11, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            // List mode sorts on the server through args.Sorts and scrolls by virtualization.
            // Calculate mode turns sorting off and pages 96 rows at a time, so the rows stay in
            // the order the query returns them.
            builder.AddAttribute(12, "AllowSorting", !IsCalculateWellTest);
            builder.AddAttribute(13, "AllowFiltering", false);
            builder.AddAttribute(14, "ColumnWidth", "200px");
            builder.AddAttribute(15, "AllowColumnResize", true);
            builder.AddAttribute(16, "AllowMultiColumnSorting", true);
            builder.AddAttribute(17, "ShowMultiColumnSortingIndex", true);
            builder.AddAttribute(18, "AllowAlternatingRows", false);
            builder.AddAttribute(19, "Responsive", true);
            builder.AddAttribute(20, "Density", Density.Compact);
            builder.AddAttribute(21, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<DailyRawWellTest>>(this, new Func<DataGridCellMouseEventArgs<DailyRawWellTest>, Task>(OnCellContextMenu)));
            builder.AddAttribute(22, "AllowVirtualization", !IsCalculateWellTest);
            builder.AddAttribute(23, "AllowPaging", IsCalculateWellTest);
            builder.AddAttribute(24, "PageSize", IsCalculateWellTest ? 96 : 20);
            builder.AddAttribute(25, "RowRender", new Action<RowRenderEventArgs<DailyRawWellTest>>(RowRender));
            // With no rows, the empty area still opens the context menu, so Add, Refresh and
            // Deletion History stay reachable, and the browser's own menu is suppressed.
            // OnCellContextMenu then gets plain MouseEventArgs, so hasRowData is false.
            builder.AddAttribute(26, "EmptyTemplate", (RenderFragment)(empty =>
            {
                empty.OpenElement(27, "div");
                empty.AddAttribute(28, "class", "row h-100 vw-100");
                empty.AddAttribute(29, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(OnCellContextMenu)));
                empty.AddEventPreventDefaultAttribute(30, "oncontextmenu", true);
                empty.AddMarkupContent(31, "<p class=\"no-record-to-display\">No records to display.</p>");
                empty.CloseElement();
            }));
            builder.AddAttribute(32, "Columns", new RenderFragment(BuildColumns));
            // Keyed by DailyWellTestId, so a different test id makes Blazor build a new grid
            // instead of reusing the old one along with its state.
            builder.SetKey(DailyWellTestId);
            // Captures the grid instance into the grid field that every reload goes through.
            builder.AddComponentReferenceCapture(33, value => grid = (RadzenDataGrid<DailyRawWellTest>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Charts five readings over time, then adds the legend, a time axis labelled through
        /// FormatTimeOfDay with a step of 120 minutes, and a value axis with grid lines.
        /// </summary>
        private void BuildChart(RenderTreeBuilder builder)
        {
            AddLineSeries(builder, 0, "black", whpData, "WHP", x => x.WHP);
            AddLineSeries(builder, 1, "brown", whtData, "WHT", x => x.WHT);
            AddLineSeries(builder, 2, "red", gasTestRateData, "GasTestRate", x => x.GasTestRate);
            AddLineSeries(builder, 3, "green", condyTestRateData, "CondyTestRate", x => x.CondyTestRate);
            AddLineSeries(builder, 4, "blue", produceWaterData, "ProduceWater", x => x.ProduceWater);

            builder.OpenComponent<RadzenLegend>(5);
            builder.AddAttribute(6, "Position", LegendPosition.Top);
            builder.CloseComponent();

            builder.OpenComponent<RadzenCategoryAxis>(7);
            builder.AddAttribute(8, "Padding", 20d);
            builder.AddAttribute(9, "Formatter", new Func<object, string>(FormatTimeOfDay));
            builder.AddAttribute(10, "Step", TimeSpan.FromMinutes(120));
            builder.CloseComponent();

            builder.OpenComponent<RadzenValueAxis>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(axis =>
            {
                axis.OpenComponent<RadzenGridLines>(13);
                axis.AddAttribute(14, "Visible", true);
                axis.CloseComponent();
                axis.OpenComponent<RadzenAxisTitle>(15);
                axis.AddAttribute(16, "Text", " ");
                axis.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one line series inside its own region so its sequence numbers can restart at 0.
        /// property serves both as the localizer key for the titles and as the ValueProperty name,
        /// so it must match a DailyRawWellTest property. valueSelector reads the same value for the
        /// tooltip.
        /// </summary>
        private void AddLineSeries(RenderTreeBuilder builder, int sequence, string stroke, IEnumerable<DailyRawWellTest> seriesData, string property, Func<DailyRawWellTest, object> valueSelector)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenLineSeries<DailyRawWellTest>>(0);
            builder.AddAttribute(1, "Smooth", true);
            builder.AddAttribute(2, "Stroke", stroke);
            builder.AddAttribute(3, "Data", seriesData);
            // The category of every point is the row's TestStartTimeUI.
            builder.AddAttribute(4, "CategoryProperty", "TestStartTimeUI");
            builder.AddAttribute(5, "Title", (string)StringLocalizer[property]);
            builder.AddAttribute(6, "ValueProperty", property);
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(series =>
            {
                series.OpenComponent<RadzenMarkers>(8);
                series.AddAttribute(9, "MarkerType", MarkerType.None);
                series.CloseComponent();
                series.OpenComponent<RadzenSeriesDataLabels>(10);
                // Point labels show only when fewer than 24 rows are loaded. This counts all
                // loaded rows, not only those in this series.
                series.AddAttribute(11, "Visible", data.Count() < 24);
                series.CloseComponent();
            }));
            // The tooltip holds the row's selection checkbox, so in calculate mode a range can be
            // picked from the chart as well as from the grid.
            builder.AddAttribute(12, "TooltipTemplate", (RenderFragment<DailyRawWellTest>)(context => tooltip =>
            {
                tooltip.OpenElement(13, "div");
                tooltip.AddContent(14, GetCheckBox(context));
                tooltip.AddContent(15, (string)StringLocalizer["TestStartTime"]);
                tooltip.AddContent(16, ": ");
                tooltip.OpenElement(17, "strong");
                tooltip.AddContent(18, FormatTimeOfDay(context.TestStartTime));
                tooltip.CloseElement();
                tooltip.AddMarkupContent(19, "<br>");
                tooltip.AddContent(20, (string)StringLocalizer[property]);
                tooltip.AddContent(21, ": ");
                tooltip.OpenElement(22, "strong");
                tooltip.AddContent(23, valueSelector(context));
                tooltip.CloseElement();
                tooltip.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the columns: a selection column in calculate mode, the Confidence column outside
        /// MPFM, then the shared well test columns.
        /// </summary>
        private void BuildColumns(RenderTreeBuilder builder)
        {
            if (IsCalculateWellTest)
            {
                builder.OpenComponent<RadzenDataGridColumn<DailyRawWellTest>>(0);
                builder.AddAttribute(1, "Width", "60px");
                builder.AddAttribute(2, "Sortable", false);
                builder.AddAttribute(3, "Filterable", false);
                builder.AddAttribute(4, "HeaderTemplate", (RenderFragment)(header =>
                {
                    // Header box state: false when nothing is selected. Otherwise it is true when
                    // every loaded row is selected and at least one exists, and null for a partial
                    // selection. With 3 rows loaded and 2 selected, All fails, so the value is
                    // null.
                    bool? selectAllValue = selectedDailyRawWellTests?.Any() == true
                        ? (data.All(i => selectedDailyRawWellTests.Contains(i)) ? (bool?)data.Any(i => selectedDailyRawWellTests.Contains(i)) : null)
                        : false;

                    header.OpenComponent<RadzenCheckBox<bool?>>(5);
                    header.AddAttribute(6, "TriState", false);
                    header.AddAttribute(7, "Value", selectAllValue);
                    header.AddAttribute(8, "Change", EventCallback.Factory.Create<bool?>(this, args =>
                    {
                        // Ticking selects every loaded row in load order, excluded rows included.
                        // Clearing, or a null value, empties the selection.
                        selectedDailyRawWellTests = args.GetValueOrDefault() ? data.ToList() : new List<DailyRawWellTest>();
                    }));
                    header.CloseComponent();
                }));
                // Each row gets the same checkbox the chart tooltips use, driven by SelectRow.
                builder.AddAttribute(9, "Template", (RenderFragment<DailyRawWellTest>)(row => GetCheckBox(row)));
                builder.CloseComponent();
            }

            // Confidence shows ExtractionAccuracy under a two-line header: the localized title
            // with a percent sign below it. MPFM readings get no such column.
            if (RawWellTestType != RawWellTestTypeEnum.MPFM)
            {
                builder.OpenComponent<RadzenDataGridColumn<DailyRawWellTest>>(10);
                builder.AddAttribute(11, "CssClass", "center-grid-content");
                builder.AddAttribute(12, "HeaderCssClass", "center-grid-title");
                builder.AddAttribute(13, "Property", "ExtractionAccuracy");
                builder.AddAttribute(14, "Title", (string)StringLocalizer["Confidence"]);
                builder.AddAttribute(15, "Width", "80px");
                builder.AddAttribute(16, "HeaderTemplate", (RenderFragment)(header =>
                {
                    header.AddContent(17, (string)StringLocalizer["Confidence"]);
                    header.AddMarkupContent(18, " <br> %");
                }));
                builder.CloseComponent();
            }

            // The remaining columns come from the shared WellTestColumns component, which is told
            // to show start and end and which mode is active.
            builder.OpenComponent<WellTestColumns<DailyRawWellTest>>(19);
            builder.AddAttribute(20, "ShowStartEnd", true);
            builder.AddAttribute(21, "IsCalculateWellTest", IsCalculateWellTest);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one titled summary item spanning 2 columns. The region lets each caller pass its
        /// own sequence while the inner sequence numbers restart at 0.
        /// </summary>
        private static void AddDescriptionItem(RenderTreeBuilder builder, int sequence, string title, RenderFragment childContent)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AntDesign.DescriptionsItem>(0);
            builder.AddAttribute(1, "Span", 2);
            builder.AddAttribute(2, "Title", title);
            builder.AddAttribute(3, "ChildContent", childContent);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a large primary button with an outline icon and a label. labelMarkup is written as
        /// raw markup rather than text, which is how callers pass anchor-wrapped labels.
        /// </summary>
        private static void AddIconButton(RenderTreeBuilder builder, int sequence, string iconType, EventCallback<MouseEventArgs> onClick, string labelMarkup)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<AntDesign.Button>(0);
            builder.AddAttribute(1, "Type", "primary");
            builder.AddAttribute(2, "Size", "large");
            builder.AddAttribute(3, "OnClick", onClick);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<AntDesign.Icon>(5);
                content.AddAttribute(6, "Type", iconType);
                content.AddAttribute(7, "Theme", "outline");
                content.AddAttribute(8, "Class", "anticon-big");
                content.CloseComponent();
                content.AddMarkupContent(9, $"<span style=\"font-size: 18px; margin-left: 10px;\">{labelMarkup}</span>");
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Greys rows marked IsExcludedValidation; other rows keep the table's background.
        /// </summary>
        private void RowRender(RowRenderEventArgs<DailyRawWellTest> args)
        {
            args.Attributes.Add("style", $"background-color: {(args.Data.IsExcludedValidation ? "grey" : "inherit")};");
        }

        /// <summary>
        /// Opens the right-click menu. Each item's value is an action code handled by
        /// OnMenuItemClickAsync. Items that need a row are hidden when the click came from the
        /// empty area or from a row whose Id is 0.
        /// </summary>
        private async Task OnCellContextMenu(MouseEventArgs args)
        {
            var hasRowData = args is DataGridCellMouseEventArgs<DailyRawWellTest> rowArgs && rowArgs.Data.Id != 0;
            // Calculate mode offers only Exclude, marked with the done icon when the row is
            // already excluded, and skips the permission check below.
            if (IsCalculateWellTest)
            {
                ContextMenuService.Open(args, ds => menu => BuildMenu(menu, args, items =>
                {
                    AddMenuItem(items, 0, "Exclude", 9, hasRowData && (args as DataGridCellMouseEventArgs<DailyRawWellTest>).Data.IsExcludedValidation ? "done" : string.Empty, hasRowData);
                }));

                return;
            }

            // Checked here, as the menu opens: an AuthorizeView inside the context menu re-renders it without
            // end, and a check at start re-rendered the grid before it asked for its first rows.
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            var canWrite = (await AuthorizationService.AuthorizeAsync(user, "WellAllocation.ReadWrite")).Succeeded;

            // With isEditable false, the menu only offers view, refresh and the two histories.
            if (!isEditable)
            {
                ContextMenuService.Open(args, ds => menu => BuildMenu(menu, args, items =>
                {
                    AddMenuItem(items, 0, "View ...", 3, "launch", hasRowData);
                    AddMenuItem(items, 1, "Refresh", 4, "refresh");
                    AddMenuItem(items, 2, "History...", 5, "history", hasRowData);
                    AddMenuItem(items, 3, "Deletion History...", 6, "dns");
                }));
            }
            else
            {
                ContextMenuService.Open(args, ds => menu => BuildMenu(menu, args, items =>
                {
                    // Add, Edit and Delete appear only for users who pass the write policy; the
                    // other items show for everyone.
                    if (canWrite)
                    {
                        AddMenuItem(items, 0, "Add ...", 0, "note_add");
                        AddMenuItem(items, 1, "Edit ...", 1, "description", hasRowData);
                        AddMenuItem(items, 2, "Delete ...", 2, "delete", hasRowData);
                    }

                    AddMenuItem(items, 3, "View ...", 3, "launch", hasRowData);
                    AddMenuItem(items, 4, "Refresh", 4, "refresh");
                    AddMenuItem(items, 5, "History...", 5, "history", hasRowData);
                    AddMenuItem(items, 6, "Deletion History...", 6, "dns");
                }));
            }
        }

        /// <summary>
        /// Wraps the items in a menu whose click passes the original args on. When those args
        /// aren't row-cell args the cast gives null; the items that read a row are hidden in that
        /// case.
        /// </summary>
        private void BuildMenu(RenderTreeBuilder builder, MouseEventArgs args, RenderFragment items)
        {
            builder.OpenComponent<RadzenMenu>(0);
            builder.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<DailyRawWellTest>, e)));
            builder.AddAttribute(2, "ChildContent", items);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one menu item in its own region. value is the action code carried to the click
        /// handler, and visible defaults to true.
        /// </summary>
        private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string text, int value, string icon, bool visible = true)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenMenuItem>(0);
            builder.AddAttribute(1, "Text", text);
            builder.AddAttribute(2, "Value", value);
            builder.AddAttribute(3, "Icon", icon);
            builder.AddAttribute(4, "Visible", visible);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Dispatches a menu item's action code. Most codes go to ShowDialogAsync with a title;
        /// Refresh reloads directly, 7 opens the validation view and 9 toggles exclusion.
        /// </summary>
        private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<DailyRawWellTest> args, MenuItemEventArgs e)
        {
            var menuItem = (int)e.Value;

            if(menuItem == 0)
            {
                // A new row defaults to today for its date and its test start and end dates, and
                // to Surface readings whatever type the grid is showing.
                var data = new DailyRawWellTest
                {
                    Date = DateTime.Now.Date,
                    TestStartDate = DateTime.Now.Date,
                    TestEndDate = DateTime.Now.Date,
                    RawWellTestType = RawWellTestTypeEnum.Surface
                };

                await ShowDialogAsync(data, menuItem, "Add");
            }
            else if (menuItem == 1)
            {
                await ShowDialogAsync(args.Data, menuItem, "Edit");
            }
            else if (menuItem == 2)
            {
                await ShowDialogAsync(args.Data, menuItem, "Delete");
            }
            else if (menuItem == 3)
            {
                await ShowDialogAsync(args.Data, menuItem, "View");
            }
            else if (menuItem == 5)
            {
                await ShowDialogAsync(args.Data, menuItem, "History");
            }    
            else if (menuItem == 6)
            {
                await ShowDialogAsync(null, menuItem, "Deletion History");
            }
            else if (menuItem == 4)
            {
                await grid.Reload();
            }
            else if (menuItem == 7)
            {
                // Opens this same component full screen in calculate mode for the clicked row's
                // well, date, reading type and test id. Once that dialog closes, the owning view
                // reloads all its grids.
                await DialogService.OpenAsync<DailyRawWellTestDataGrid>(
                   "Well Test Validation",
                   new Dictionary<string, object>
                   {
                        {nameof(WellName), args.Data.WellName },
                        {nameof(Date), args.Data.DateUI },
                        {nameof(IsCalculateWellTest), true },
                        {nameof(RawWellTestType), RawWellTestType },
                        {nameof(DailyWellTestId), args.Data.DailyWellTestId }
                   },
                   new DialogOptions
                   {
                       CssClass = "fullscreen-dialog-content",
                       Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;",
                       Resizable = false,
                       Draggable = false,
                       ShowClose = true,
                       ShowTitle = true,
                       CloseDialogOnOverlayClick = true,
                   });

                await ReloadAllGridAsync();
            }
            else if (menuItem == 8)
            {
                await ShowDialogAsync(args.Data, menuItem, "Update Well Test Name");
            }
            else if (menuItem == 9)
            {
                // Flips exclusion on the row object the grid already holds and saves it with an
                // upsert. The re-render after the click greys the row and hides its checkbox.
                args.Data.IsExcludedValidation = !args.Data.IsExcludedValidation;
                await Mediator.SendAsync(new UpsertDailyRawWellTestCommand{DailyRawWellTest = args.Data});
            }
        }

        /// <summary>
        /// Averages the readings over the selected window on the server, shows the result for
        /// confirmation, and on confirmation saves it through ProsperMatchDataCommand. It needs a
        /// non-empty selection in start-time order and a set Date, as the calculate view provides.
        /// </summary>
        private async Task CalculateAverageAsync()
        {
            try
            {
                // The window runs from the first selected row's start to the last selected row's
                // end. For rows starting 08:00, 08:15 and 08:30, the last ending 08:45, the window
                // is 08:00 to 08:45.
                var result = await Mediator.SendAsync(new RawWellTestCalculateAverageDataQuery
                {
                    WellName = WellName,
                    WellTestName = selectedDailyRawWellTests.First().WellTestName,
                    Date = Date.Value,
                    StartTime = selectedDailyRawWellTests.First().TestStartTime.Value,
                    EndTime = selectedDailyRawWellTests.Last().TestEndTime.Value
                });

                // When no average comes back, the error is shown and the method returns before the
                // closing call at its end, so the calculate view stays open.
                if (result.Data is null)
                {
                    BrinotroNotificationService.NotifyException(new Exception("Data is null"));

                    return;
                }

                // A preview row for the confirmation dialog only, built from the average with the
                // selected window's times. The command below sends result.Data, not this object.
                var author = new DailyRawWellTest
                {
                    Duration = result.Data.Duration,
                    WellName = WellName,
                    WellTestName = result.Data.WellTestName,
                    Date = result.Data.Date.Date,
                    TestStartTime = selectedDailyRawWellTests.First().TestStartTime.Value,
                    TestEndTime = selectedDailyRawWellTests.Last().TestEndTime.Value,
                    Choke = result.Data.Choke,
                    WHP = result.Data.Whp,
                    WHT = result.Data.Wht,
                    GasTestRate = result.Data.GasTestRate,
                    CondyTestRate = result.Data.CondyTestRate,
                    ProduceWater = result.Data.ProduceWater,
                    WaterCut = result.Data.WaterCut,
                    CGR = result.Data.Cgr,
                    WGR = result.Data.Wgr
                };

                var popupResult = await DialogService.OpenAsync<WellTestValidationConfirmationDialog>(
                   "Well Test Validation Confirmation",
                   new Dictionary<string, object>
                   {
                        { nameof(WellTestValidationConfirmationDialog.AverageRawWellTest), author}
                   },
                   new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true }
               );

                if (popupResult is true)
                {
                    // The window times and the test id are written onto the returned average, so
                    // the saved record carries the selected range and this test's id.
                    result.Data.TestStartTime = selectedDailyRawWellTests.First().TestStartTime.Value;
                    result.Data.TestEndTime = selectedDailyRawWellTests.Last().TestEndTime.Value;
                    result.Data.DailyWellTestId = DailyWellTestId;

                    await Mediator.SendAsync(new ProsperMatchDataCommand
                    {
                        DailyRawWellTest = result.Data
                    });

                    BrinotroNotificationService.NotifySuccess("Completed.");
                }
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }

            // Reached after a confirm, a cancel or an exception. It closes the open dialog with
            // true; when menu action 7 opened this component, that dialog is this view, and the
            // caller then reloads.
            DialogService.Close(true);
        }

        /// <summary>
        /// The header Add button: the same defaults as the Add menu item, then the add dialog
        /// through ShowDialogAsync.
        /// </summary>
        private Task AddNewAsync()
        {
            return ShowDialogAsync(new DailyRawWellTest
            {
                Date = DateTime.Now.Date,
                TestStartDate = DateTime.Now.Date,
                TestEndDate = DateTime.Now.Date,
                RawWellTestType = RawWellTestTypeEnum.Surface
            }, 0, "Add");
        }

        /// <summary>
        /// Applies a checkbox click to the selection, keeping it one contiguous time range. An
        /// empty selection becomes just this row. Otherwise the selection is sorted by start time.
        /// A row starting before the last selected start resets the selection to that row alone. A
        /// row starting later extends it to every loaded row from the first selected start through
        /// this one. A row starting exactly at the last selected start leaves it unchanged.
        /// </summary>
        private void SelectRow(DailyRawWellTest dailyRawWellTest)
        {
            if ((selectedDailyRawWellTests?.Count ?? 0) == 0)
            {
                selectedDailyRawWellTests = new List<DailyRawWellTest> { dailyRawWellTest };

                return;
            }

            selectedDailyRawWellTests = selectedDailyRawWellTests.OrderBy(x => x.TestStartTime).ToList();
            var originalFirst = selectedDailyRawWellTests.First();
            var originalLast = selectedDailyRawWellTests.Last();

            // Example: with 08:00 through 08:30 selected, clicking 08:15 leaves just 08:15.
            // Clicking 09:00 instead gives every loaded row from 08:00 to 09:00, excluded rows
            // included.
            if ((dailyRawWellTest.TestStartTime < originalFirst.TestStartTime) || (dailyRawWellTest.TestStartTime < originalLast.TestStartTime))
            {
                selectedDailyRawWellTests = new List<DailyRawWellTest> { dailyRawWellTest };
            }
            else if (dailyRawWellTest.TestStartTime > originalLast.TestStartTime)
            {
                var list = new List<DailyRawWellTest>();

                foreach (var item in data.Where(x => x.TestStartTime >= originalFirst.TestStartTime).Where(x => x.TestStartTime <= dailyRawWellTest.TestStartTime))
                {
                    list.Add(item);
                }

                selectedDailyRawWellTests = list;
            }

            // Re-renders so the header range, the calculate button and every checkbox show the new
            // selection.
            StateHasChanged();
        }

        /// <summary>
        /// Selection checkbox for one row, used in the grid and in the chart tooltips. It is hidden
        /// for excluded rows, and its new value is ignored. Every click goes to SelectRow, so
        /// clicking a ticked box runs the range logic again instead of simply unticking it.
        /// </summary>
        private RenderFragment GetCheckBox(DailyRawWellTest data) => builder =>
        {
            builder.OpenComponent<RadzenCheckBox<bool>>(0);
            builder.AddAttribute(1, "TriState", false);
            builder.AddAttribute(2, "Visible", !data.IsExcludedValidation);
            builder.AddAttribute(3, "Value", (selectedDailyRawWellTests != null && selectedDailyRawWellTests.Contains(data)) && !data.IsExcludedValidation);
            builder.AddAttribute(4, "Change", EventCallback.Factory.Create<bool>(this, args => SelectRow(data)));
            builder.CloseComponent();
        };
    }
}
