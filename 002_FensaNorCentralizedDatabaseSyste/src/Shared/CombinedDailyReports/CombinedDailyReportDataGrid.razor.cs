/*
 * Shows combined daily reports for the month range picked in a MonthSelector, hides reports newer
 * than a configurable cutoff, and lets the user approve, reject or email the selected reports in
 * one batch. The render tree is written by hand: the selector renders first, and the grid appears
 * only after OnAfterRender sees the selector's reference and renders again. The grid fetches its
 * rows through LoadDataAsync, and its selection is two-way bound to selectedItems. Each action
 * button passes a per-item operation to ProcessSelectedItemsAsync. Each operation writes a status
 * message into selectedItemsResults, which makes a Result column appear next to the rows.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CombinedDailyReports
{
    public class CombinedDailyReportDataGrid : ComponentBase, IDisposable
    {
        /// <summary>
        /// Two-way bound to the MonthSelector through DateRange/DateRangeChanged, and read by
        /// LoadDataAsync as inclusive query bounds.
        /// </summary>
        private DateRange dateRange = new DateRange();

        /// <summary>
        /// Gates the grid's rendering. It flips to true once, after the selector reference has been
        /// captured, so the grid's first LoadDataAsync runs only after the selector has rendered
        /// once.
        /// </summary>
        private bool isDateRangeFilterReady = false;

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree. It serves only as the readiness
        /// signal checked in OnAfterRender.
        /// </summary>
        private MonthSelector dateFilterComponent = default!;

        private bool isLoading;

        /// <summary>
        /// True while a batch runs. During that time it disables the selector, every checkbox and
        /// the action buttons, and shows the top progress bar.
        /// </summary>
        private bool isProcessingItems = false!;

        /// <summary>
        /// Whole-number percentage of the batch that is done, from 0 to 100. It feeds the progress
        /// element's value.
        /// </summary>
        int progress = 0;

        int completedItems = 0;

        /// <summary>
        /// Set to the number of rows returned by the last load, not to the total number of matching
        /// rows.
        /// </summary>
        int count;

        IEnumerable<CombinedDailyReport>? data = null;

        RadzenDataGrid<CombinedDailyReport> grid = default!;

        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = default!;

        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

        [Inject]
        private IScopedMediator Mediator { get; set; } = default!;

        [Inject]
        private IGlobalDataSource GlobalDataSource { get; set; } = default!;

        /// <summary>
        /// Bound to the grid's Value. Null means nothing is selected, and LoadDataAsync resets it
        /// to null on every load.
        /// </summary>
        private IList<CombinedDailyReport>? selectedItems = null!;

        /// <summary>
        /// Per-report status messages keyed by report Id, shown in the Result column. They are
        /// cleared only when the date filter changes, so they stay visible after the reload that
        /// ends a batch.
        /// </summary>
        private Dictionary<long, string> selectedItemsResults = new Dictionary<long, string>();

        /// <summary>
        /// A null selection gives a null count, and null compared with 0 is false, so a null list
        /// counts as nothing selected.
        /// </summary>
        private bool IsAnyItemsSelected => selectedItems?.Count > 0;

        private bool DisableButtons => isProcessingItems || !IsAnyItemsSelected;

        /// <summary>
        /// The component reference is captured during the first render. Setting the flag and
        /// calling StateHasChanged causes a second render that includes the grid. Because the flag
        /// is checked first, the re-render happens only once and cannot loop.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (!isDateRangeFilterReady && dateFilterComponent is not null)
            {
                isDateRangeFilterReady = true;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Handler for the grid's LoadData event. It fetches one page of reports inside a fresh DI
        /// scope and stores the rows in data and their number in count. Any exception is passed to
        /// the notification service.
        /// </summary>
        private async Task LoadDataAsync(LoadDataArgs args)
        {
            try
            {
                isLoading = true;
                // The selection is dropped on every load, so it never refers to rows from an
                // earlier query.
                selectedItems = null;

                // The scope, and the unit-of-work service resolved from it, live only for this
                // load and are disposed when the method returns.
                using var serviceScope = ServiceProvider.CreateScope();
                var unitGenericService = GetGenericService(serviceScope);
                var query = unitGenericService.Get();

                // Example: a cutoff of 14 hours read at 10:00 local time gives 20:00 local on the
                // previous day, converted to UTC. Reports dated at or after that moment are left
                // out.
                var cutoffTime = await GetCombinedDailyReportCutoffTimeAsync();
                var cutoff = DateTime.Now.AddHours(-cutoffTime).ToUniversalTime();

                // Both range bounds are inclusive and converted to UTC. The cutoff bound is
                // exclusive.
                query = query
                    .Where(x => x.Date >= dateRange.Start!.ToUniversalTime() && x.Date <= dateRange.End!.ToUniversalTime())
                    .Where(x => x.Date < cutoff);


                // A missing Skip means 0 and a missing Top means 10. With both missing, the query
                // returns the newest 10 reports in the range.
                var skip = args.Skip ?? 0;
                var take = args.Top ?? 10;

                // Rows come back newest first. That is the order the grid shows, because column
                // sorting is turned off.
                var resultData = await query.OrderByDescending(x => x.Date).Skip(skip).Take(take).ToCollectionAsync();
                count = resultData.Count;
                data = resultData;
                isLoading = false;
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Resolves the unit-of-work generic service from the given scope and returns it as the
        /// plain IGenericService. Its lifetime is bound to the caller's scope.
        /// </summary>
        private IGenericService<CombinedDailyReport> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<CombinedDailyReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        /// <summary>
        /// Result messages belong to the rows of the previous month, so they are cleared before the
        /// reload. Before the grid exists, the null grid gives a completed task instead.
        /// </summary>
        private Task OnDateFilterChangedAsync()
        {
            selectedItemsResults.Clear();
            return grid?.Reload() ?? Task.CompletedTask;
        }

        /// <summary>
        /// Handler for the header checkbox. Checking it selects every loaded row, and unchecking it
        /// clears the whole selection.
        /// </summary>
        private void ToggleAllClicked(bool isChecked)
        {
            if (isChecked)
            {
                selectedItems = SelectAllItem();
            }
            else
            {
                selectedItems = null;
            }
        }

        /// <summary>
        /// Copies the currently loaded rows into a new list, so later changes to the selection
        /// leave data untouched. It expects a load to have finished first.
        /// </summary>
        private List<CombinedDailyReport> SelectAllItem() => data!.ToList();

        /// <summary>
        /// Runs the operation on each selected report one at a time, newest first, awaiting each
        /// before the next. The first StateHasChanged shows the disabled controls and the progress
        /// bar before any work starts. The operations shown catch their own exceptions, so one
        /// failing report does not stop the batch. At the end the grid reloads, which clears the
        /// selection but keeps the result messages.
        /// </summary>
        private async Task ProcessSelectedItemsAsync(Func<CombinedDailyReport, Task> operation)
        {
            isProcessingItems = true;
            StateHasChanged();

            completedItems = 0;
            progress = 0;

            // The buttons are disabled when nothing is selected, so the selection is non-null when
            // a batch starts from them.
            foreach (var item in selectedItems!.OrderByDescending(x => x.Date))
            {
                await operation(item);
                completedItems++;
                // The percentage is truncated to a whole number. With 3 items the bar moves to 33,
                // then 66, then 100.
                progress = (int)((double)completedItems / selectedItems!.Count * 100);
                StateHasChanged();
            }

            progress = 100;
            isProcessingItems = false;

            // Reloading refetches the reports so their changed Status and approver show in the
            // grid.
            await grid.Reload();
            BrinotroNotificationService.NotifyInfo("Process selected items", "Action completed. Please check the results.");
        }

        private async Task RejectSelectedAsync()
        {
            await ProcessSelectedItemsAsync(RejectAsync);
        }

        /// <summary>
        /// Marks one report as Rejected and stamps it with the current user's email, then saves it
        /// through the generic service in its own DI scope. A report that is already rejected is
        /// skipped, and its result message says so.
        /// </summary>
        private async Task RejectAsync(CombinedDailyReport combinedDailyReport)
        {
            try
            {
                // The "Processing..." value is the marker the Result column turns into an inline
                // progress bar. The re-render shows it while the save runs.
                selectedItemsResults[combinedDailyReport.Id] = "Processing...";
                StateHasChanged();

                if (combinedDailyReport.Status == CombinedDailyReportStatus.Rejected)
                {
                    selectedItemsResults[combinedDailyReport.Id] = "Already rejected.";
                    return;
                }

                using var scope = ServiceProvider.CreateScope();

                var unitGenericService = GetGenericService(scope);

                // The fields are changed on the grid's own row object before UpdateAsync is
                // called.
                combinedDailyReport.Status = CombinedDailyReportStatus.Rejected;
                combinedDailyReport.User = GlobalDataSource.User.Email;

                await unitGenericService.UpdateAsync(combinedDailyReport, combinedDailyReport.Id);

                selectedItemsResults[combinedDailyReport.Id] = "Rejected successfully.";

            }
            catch (Exception ex)
            {
                selectedItemsResults[combinedDailyReport.Id] = $"Error: {ex.Message}";
            }
        }

        private async Task ApproveSelectedAsync()
        {
            await ProcessSelectedItemsAsync(ApproveAsync);
        }

        /// <summary>
        /// Approves a report by sending CombinedDailyReportApproveCommand through the mediator
        /// instead of the generic service. Reports that are already approved are skipped. A failed
        /// result and a thrown exception are both reported as "Error: ..." messages.
        /// </summary>
        private async Task ApproveAsync(CombinedDailyReport combinedDailyReport)
        {
            try
            {
                selectedItemsResults[combinedDailyReport.Id] = "Processing...";
                StateHasChanged();

                if (combinedDailyReport.Status == CombinedDailyReportStatus.Approved)
                {
                    selectedItemsResults[combinedDailyReport.Id] = "Already approved.";
                    return;
                }

                var result = await Mediator.SendAsync(new CombinedDailyReportApproveCommand { CombinedDailyReport = combinedDailyReport });

                if (result.Failure)
                {
                    selectedItemsResults[combinedDailyReport.Id] = $"Error: {result.Message}";
                    return;
                }

                selectedItemsResults[combinedDailyReport.Id] = "Approve successfully.";

            }
            catch (Exception ex)
            {
                selectedItemsResults[combinedDailyReport.Id] = $"Error: {ex.Message}";
            }
        }

        private async Task SendEmailSelectedAsync()
        {
            await ProcessSelectedItemsAsync(SendEmailAsync);
        }

        /// <summary>
        /// Sends a report's email through the mediator, but only for reports whose status is
        /// Approved. Any other status gets "Not approved yet." and no command is sent.
        /// </summary>
        private async Task SendEmailAsync(CombinedDailyReport combinedDailyReport)
        {
            try
            {
                selectedItemsResults[combinedDailyReport.Id] = "Processing...";
                StateHasChanged();

                if (combinedDailyReport.Status != CombinedDailyReportStatus.Approved)
                {
                    selectedItemsResults[combinedDailyReport.Id] = "Not approved yet.";
                    return;
                }

                var result = await Mediator.SendAsync(new SendCombinedDailyReportEmailCommand { CombinedDailyReport = combinedDailyReport });

                if (result.Failure)
                {
                    selectedItemsResults[combinedDailyReport.Id] = $"Error: {result.Message}";
                    return;
                }

                selectedItemsResults[combinedDailyReport.Id] = "Email sent successfully.";

            }
            catch (Exception ex)
            {
                selectedItemsResults[combinedDailyReport.Id] = $"Error: {ex.Message}";
            }
        }

        /// <summary>
        /// Reads the cutoff, in hours, from the global configuration query. It falls back to 14
        /// when the query fails, returns no data, or has no settings or no value.
        /// </summary>
        private async Task<int> GetCombinedDailyReportCutoffTimeAsync()
        {
            var result = await Mediator.SendAsync(new GlobalConfigurationsQuery());

            if (!result.Success || result.Data is null)
            {
                return 14;
            }

            return result.Data.Settings?.CombinedDailyReportCutoffTime ?? 14;
        }

        /// <summary>
        /// Disposes the grid if its reference was ever captured. Before the first full render the
        /// grid is still null.
        /// </summary>
        public void Dispose()
        {
            grid?.Dispose();
        }

        /// <summary>
        /// Hand-written render tree. Each sequence number must stay unique and fixed for Blazor's
        /// diffing, so new markup needs new numbers, not renumbered old ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "flex justify-between items-center w-full");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "flex items-center justify-start space-x-3");
            builder.OpenComponent<MonthSelector>(4);
            // A month change clears the old results and reloads the grid through
            // OnDateFilterChangedAsync.
            builder.AddComponentParameter(5, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, OnDateFilterChangedAsync));
            builder.AddComponentParameter(6, "Disabled", isProcessingItems);
            builder.AddComponentParameter(7, "AllowClear", false);
            builder.AddComponentParameter(8, "Position", "start");
            builder.AddComponentParameter(9, "DateRange", dateRange);
            // Writes the selector's new range back into dateRange, which the next LoadDataAsync
            // then reads.
            builder.AddComponentParameter(10, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, (Action<DateRange>)(value => dateRange = value)));
            // The captured reference is what OnAfterRender checks before it allows the grid to
            // render.
            builder.AddComponentReferenceCapture(11, value => dateFilterComponent = (MonthSelector)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n    ");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "flex gap-x-1");

            builder.OpenElement(15, "button");
            builder.AddAttribute(16, "id", "approveBtn");
            builder.AddAttribute(17, "class", "btn btn-sm btn-primary");
            // DisableButtons blocks the batch actions while a batch runs or when nothing is
            // selected. The same rule applies to all three buttons.
            builder.AddAttribute(18, "disabled", DisableButtons);
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ApproveSelectedAsync));
            builder.AddMarkupContent(20, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M5 13l4 4L19 7\"></path></svg>\n            Approve\n        ");
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n        \n        ");

            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "id", "rejectBtn");
            builder.AddAttribute(24, "class", "btn btn-sm btn-outline border-base-300");
            builder.AddAttribute(25, "disabled", DisableButtons);
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RejectSelectedAsync));
            builder.AddMarkupContent(27, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M6 18L18 6M6 6l12 12\"></path></svg>\n            Reject\n        ");
            builder.CloseElement();
            builder.AddMarkupContent(28, "\n        \n        ");

            builder.OpenElement(29, "button");
            builder.AddAttribute(30, "id", "emailBtn");
            builder.AddAttribute(31, "class", "btn btn-sm btn-outline border-base-300");
            builder.AddAttribute(32, "disabled", DisableButtons);
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SendEmailSelectedAsync));
            builder.AddMarkupContent(34, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M3 8l7.89 5.26a2 2 0 002.22 0L21 8M5 19h14a2 2 0 002-2V7a2 2 0 00-2-2H5a2 2 0 00-2 2v10a2 2 0 002 2z\"></path></svg>\n            Email\n        ");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(35, "\n");

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "mt-4");
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "fixed w-full z-50");
            builder.OpenElement(40, "progress");
            builder.AddAttribute(41, "class", "progress w-100");
            builder.AddAttribute(42, "style", "color: var(--color-primary); height: 8px;");
            // The top progress bar is visible only while isProcessingItems is true and shows the
            // progress percentage.
            builder.AddAttribute(43, "hidden", !isProcessingItems);
            builder.AddAttribute(44, "value", progress);
            builder.AddAttribute(45, "max", "100");
            builder.CloseElement();
            builder.CloseElement();

            // The grid is omitted on the first render and appears once OnAfterRender has set the
            // readiness flag.
            if (isDateRangeFilterReady)
            {
                builder.OpenComponent<RadzenDataGrid<CombinedDailyReport>>(46);
                builder.AddComponentParameter(47, "class", "h-[calc(100vh-160px)]");
                builder.AddComponentParameter(48, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
                builder.AddComponentParameter(49, "Data", data);
                // count holds only the number of rows just loaded, as set by LoadDataAsync.
                builder.AddComponentParameter(50, "Count", count);
                builder.AddComponentParameter(51, "KeyProperty", "Id");
                builder.AddComponentParameter(52, "IsLoading", isLoading);
                builder.AddComponentParameter(53, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                builder.AddComponentParameter(54, "AllowSorting", false);
                builder.AddComponentParameter(55, "AllowFiltering", false);
                builder.AddComponentParameter(56, "ColumnWidth", "200px");
                builder.AddComponentParameter(57, "AllowColumnResize", false);
                builder.AddComponentParameter(58, "AllowAlternatingRows", false);
                builder.AddComponentParameter(59, "AllowPaging", false);
                builder.AddComponentParameter(60, "PageSize", 31);
                builder.AddComponentParameter(61, "PagerHorizontalAlign", HorizontalAlign.Center);
                // Multiple selection is two-way bound to selectedItems through Value and
                // ValueChanged.
                builder.AddComponentParameter(62, "SelectionMode", DataGridSelectionMode.Multiple);
                // Clicking a row does not select it. Only the checkbox column changes the
                // selection.
                builder.AddComponentParameter(63, "AllowRowSelectOnRowClick", false);
                builder.AddComponentParameter(64, "ShowPagingSummary", true);
                builder.AddComponentParameter(65, "Value", selectedItems);
                builder.AddComponentParameter(66, "ValueChanged", EventCallback.Factory.Create<IList<CombinedDailyReport>>(this, (Action<IList<CombinedDailyReport>>)(value => selectedItems = value)));
                builder.AddAttribute(67, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
                {
                    emptyBuilder.AddMarkupContent(68, "<div class=\"row h-100 vw-100\"><p class=\"no-record-to-display\">No records to display.</p></div>");
                }));
                builder.AddAttribute(69, "Columns", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(70);
                    columnsBuilder.AddComponentParameter(71, "Width", "10px");
                    columnsBuilder.AddComponentParameter(72, "Sortable", false);
                    columnsBuilder.AddComponentParameter(73, "Filterable", false);
                    columnsBuilder.AddComponentParameter(74, "OrderIndex", (int?)0);
                    columnsBuilder.AddAttribute(75, "HeaderTemplate", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<RadzenCheckBox<bool>>(76);
                        headerBuilder.AddComponentParameter(77, "TriState", false);
                        // The header box is checked when every loaded row is in the selection.
                        // With no data loaded it is unchecked. With an empty data list it is
                        // checked, because All on an empty sequence is true.
                        headerBuilder.AddComponentParameter(78, "Value", data?.All(item => selectedItems != null && selectedItems.Contains(item)) == true);
                        headerBuilder.AddComponentParameter(79, "Change", EventCallback.Factory.Create<bool>(this, ToggleAllClicked));
                        headerBuilder.AddComponentParameter(80, "Disabled", isProcessingItems);
                        headerBuilder.CloseComponent();
                    }));
                    columnsBuilder.AddAttribute(81, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                    {
                        cellBuilder.OpenComponent<RadzenCheckBox<bool>>(82);
                        cellBuilder.AddComponentParameter(83, "TriState", false);
                        cellBuilder.AddComponentParameter(84, "Value", selectedItems != null && selectedItems.Contains(context));
                        // The new checked value is ignored and the row is handed to
                        // grid.SelectRow, so the box shows selectedItems on the next render.
                        cellBuilder.AddComponentParameter(85, "Change", EventCallback.Factory.Create<bool>(this, new Action<bool>(args => grid.SelectRow(context, true))));
                        cellBuilder.AddComponentParameter(86, "Disabled", isProcessingItems);
                        cellBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(87, "\n                ");

                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(88);
                    columnsBuilder.AddComponentParameter(89, "CssClass", "center-grid-content");
                    columnsBuilder.AddComponentParameter(90, "HeaderCssClass", "center-grid-title");
                    columnsBuilder.AddComponentParameter(91, "Property", "Date");
                    columnsBuilder.AddComponentParameter(92, "Title", "Date");
                    columnsBuilder.AddComponentParameter(93, "Width", "60px");
                    // The descending sort order only marks the header. Sorting is disabled, and
                    // the row order comes from the query in LoadDataAsync.
                    columnsBuilder.AddComponentParameter(94, "SortOrder", (SortOrder?)SortOrder.Descending);
                    columnsBuilder.AddAttribute(95, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                    {
                        cellBuilder.AddContent(96, context.DateUI.ToString("dd MMM yyyy"));
                    }));
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(97, "\n                ");

                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(98);
                    columnsBuilder.AddComponentParameter(99, "CssClass", "center-grid-content");
                    columnsBuilder.AddComponentParameter(100, "HeaderCssClass", "center-grid-title");
                    columnsBuilder.AddComponentParameter(101, "Property", "Revision");
                    columnsBuilder.AddComponentParameter(102, "Title", "Revision");
                    columnsBuilder.AddComponentParameter(103, "Width", "30px");
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(104, "\n                ");

                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(105);
                    columnsBuilder.AddComponentParameter(106, "CssClass", "center-grid-content");
                    columnsBuilder.AddComponentParameter(107, "HeaderCssClass", "center-grid-title");
                    columnsBuilder.AddComponentParameter(108, "Property", "Status");
                    columnsBuilder.AddComponentParameter(109, "Title", "Status");
                    columnsBuilder.AddComponentParameter(110, "Width", "60px");
                    columnsBuilder.AddAttribute(111, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                    {
                        cellBuilder.AddContent(112, CommonHelperUI.GetCombinedDailyReportStatusBadge(context.Status, context.Remark));
                    }));
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(113, "\n                ");

                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(114);
                    columnsBuilder.AddComponentParameter(115, "CssClass", "center-grid-content");
                    columnsBuilder.AddComponentParameter(116, "HeaderCssClass", "center-grid-title");
                    columnsBuilder.AddComponentParameter(117, "Property", "User");
                    columnsBuilder.AddComponentParameter(118, "Title", "Approved By");
                    columnsBuilder.AddComponentParameter(119, "Width", "60px");
                    columnsBuilder.AddAttribute(120, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                    {
                        // The column's Property is User, but the cell shows LastApproval's
                        // ApprovedBy, and only for Approved reports. Every other status shows an
                        // empty cell.
                        cellBuilder.AddContent(121, context.Status == CombinedDailyReportStatus.Approved ? context.LastApproval?.ApprovedBy : string.Empty);
                    }));
                    columnsBuilder.CloseComponent();
                    columnsBuilder.AddMarkupContent(122, "\n                ");

                    columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(123);
                    columnsBuilder.AddComponentParameter(124, "CssClass", "center-grid-content");
                    columnsBuilder.AddComponentParameter(125, "HeaderCssClass", "center-grid-title");
                    columnsBuilder.AddComponentParameter(126, "Property", "LastUpdatedDateTime");
                    columnsBuilder.AddComponentParameter(127, "Title", "Last Modified");
                    columnsBuilder.AddComponentParameter(128, "Width", "60px");
                    columnsBuilder.AddAttribute(129, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                    {
                        // The stored timestamp goes through ToLocalDateTime before formatting, for
                        // example "05 Mar 2024 3:07PM".
                        cellBuilder.AddContent(130, context.LastUpdatedDateTime.ToLocalDateTime().ToString("dd MMM yyyy h:mmtt"));
                    }));
                    columnsBuilder.CloseComponent();

                    // The Result column appears only after a batch has produced at least one
                    // message. It disappears when the date filter clears the messages.
                    if (selectedItemsResults.Count > 0)
                    {
                        columnsBuilder.OpenComponent<RadzenDataGridColumn<CombinedDailyReport>>(131);
                        columnsBuilder.AddComponentParameter(132, "HeaderCssClass", "center-grid-title");
                        columnsBuilder.AddComponentParameter(133, "Property", "Id");
                        columnsBuilder.AddComponentParameter(134, "Title", "Result");
                        columnsBuilder.AddComponentParameter(135, "Width", "100px");
                        columnsBuilder.AddAttribute(136, "Template", (RenderFragment<CombinedDailyReport>)(context => cellBuilder =>
                        {
                            if (selectedItemsResults.ContainsKey(context.Id))
                            {
                                // This must match exactly the "Processing..." text set by the
                                // operations, or the inline progress bar would show as plain text.
                                if (selectedItemsResults[context.Id] == "Processing...")
                                {
                                    cellBuilder.AddMarkupContent(137, "<progress class=\"progress\" style=\"color: var(--color-primary); height: 8px;\"></progress>");
                                    return;
                                }

                                cellBuilder.AddContent(138, selectedItemsResults[context.Id]);
                            }
                        }));
                        columnsBuilder.CloseComponent();
                    }
                }));
                // The grid reference is needed for Reload, SelectRow and Dispose.
                builder.AddComponentReferenceCapture(139, value => grid = (RadzenDataGrid<CombinedDailyReport>)value);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

    }
}
