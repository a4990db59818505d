/*
 * Shows one or more series of daily rows as a Chart.js chart drawn on a canvas through a
 * JavaScript function named "renderChart". On start it gathers the row types from TType and each
 * ChartSeries, hooks the date filter and any content update subscriptions, and loads data. Loading
 * runs one query per type in parallel, passes each through a short memory cache, and keeps the
 * rows per type. After the next render the loaded rows become series and datasets and are sent to
 * the script. Date changes and content updates repeat the load and redraw, and DisposeAsync
 * detaches those handlers.
 */
using AntDesign;
using Brinotro.Core.Domain.Extensions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations;
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Microsoft.OData.Client;
using ViewODataService.Brinotro.Service.View.Domain.Views;
using Column = ViewODataService.Brinotro.Service.View.Domain.Views.Column;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views
{
    /// <summary>
    /// Renders a canvas for the chart and an Ant Design spinner that wraps an empty-state
    /// placeholder; which of the two shows depends on whether any rows were loaded.
    /// </summary>
    public class ChartJsComponent : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// canvas
        /// </summary>
        ElementReference canvas;

        /// <summary>
        /// Rows per type, keyed by assembly-qualified type name; LoadDataAsync replaces the whole
        /// dictionary on every load and BuildChartConfig reads it back by the same key.
        /// </summary>
        IDictionary<string, IEnumerable<IDaily>> items;

        /// <summary>
        /// service providerr
        /// </summary>
        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// brinotro notification service
        /// </summary>
        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; }

        /// <summary>
        /// view service
        /// </summary>
        [Inject]
        private IViewService ViewService { get; set; }

        /// <summary>
        /// content update notification service
        /// </summary>
        [Inject]
        private IContentUpdateNotificationService ContentUpdateNotificationService { get; set; }

        [Inject]
        private IMemoryCache MemoryCache { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// date range filter
        /// </summary>
        [Parameter]
        public IDateFilterComponent DateFilter { get; set; }

        /// <summary>
        /// When set, narrows WellProductionCalculation queries to rows whose WellName matches;
        /// other types ignore it.
        /// </summary>
        [Parameter]
        public string? WellNameFilter { get; set; }

        /// <summary>
        /// load data method
        /// </summary>
        [Parameter]
        public EventCallback<IQueryable<object>> LoadData { get; set; }

        /// <summary>
        /// Composite format string for category labels and tooltips; Format falls back to "{0}"
        /// when it is empty.
        /// </summary>
        [Parameter]
        public string? FormatString { get; set; }

        /// <summary>
        /// Passed as the stepSize of the x axis ticks in the Chart.js config.
        /// </summary>
        [Parameter]
        public object? Step { get; set; }

        /// <summary>
        /// Gets or sets the step displayed at value axis.
        /// Actual when axis type is Numeric 
        /// </summary>
        [Parameter]
        public object? ValueAxisStep { get; set; }

        /// <summary>
        /// Gets or sets the min value displayed at value axis.
        /// Actual when axis type is Numeric 
        /// </summary>
        [Parameter]
        public object? ValueAxisMin { get; set; }

        /// <summary>
        /// Gets or sets the max value displayed at value axis.
        /// Actual when axis type is Numeric 
        /// </summary>
        [Parameter]
        public object? ValueAxisMax { get; set; }

        /// <summary>
        /// Starts true so the first load shows the spinner without an extra render; later loads set
        /// it again before querying.
        /// </summary>
        bool isLoading = true;

        /// <summary>
        /// chart series
        /// </summary>
        [Parameter]
        public IEnumerable<ChartSeries> ChartSeries { get; set; }

        /// <summary>
        /// Used as the y axis title and as the title of the single series built for column and
        /// spline charts.
        /// </summary>
        [Parameter]
        public string? AxisTitle { get; set; }

        /// <summary>
        /// Supplies the canvas style and the legend settings of the chart.
        /// </summary>
        [Parameter]
        public Chart? Chart { get; set; }

        /// <summary>
        /// Row count of the first loaded type that returned rows; Format uses it to decide how many
        /// date labels to show.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Overwritten by LoadTypeDataAsync with each type's generic query.
        /// </summary>
        [Parameter]
        public IQueryable<object>? Queryable { get; set; }

        /// <summary>
        /// actual type to render column
        /// </summary>
        [Parameter]
        public Type? TType { get; set; }

        /// <summary>
        /// When true, the component reloads whenever a content update arrives for one of its row
        /// types.
        /// </summary>
        [Parameter]
        public bool HasSubscription { get; set; }

        /// <summary>
        /// data types
        /// </summary>
        HashSet<string> types = new HashSet<string>();

        /// <summary>
        /// column
        /// </summary>
        [Parameter]
        public Column Column { get; set; }

        /// <summary>
        /// DateUI of the first, last and middle rows of the type that set Count; Format labels only
        /// these dates once Count reaches 10.
        /// </summary>
        object? First, Last, Middle;

        /// <summary>
        /// True once any type returned at least one row; it picks the visible element and gates the
        /// JavaScript call.
        /// </summary>
        bool haveData;

        List<IHubSubscription> subscriptions = new List<IHubSubscription>();

        /// <summary>
        /// Distinct ScaleDivision values of the series; FormatValueAxis multiplies axis values by
        /// each of them.
        /// </summary>
        ICollection<decimal> scales;

        /// <summary>
        /// Order matters here: types must be gathered before subscribing, and the first load runs
        /// last so it uses the hooked filter values.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Series without ScaleDivision add nothing, so with no scaled series the list is
                // empty and axis labels show only the plain value.
                scales = ChartSeries.Where(x => x.ScaleDivision != null)
                    .Select(x => x.ScaleDivision.Value)
                    .Distinct()
                    .ToList();

                // Also refills the types set with assembly-qualified names, which LoadDataAsync
                // then queries.
                var actualTypes = GetActualTypes();

                // The handlers are detached again in DisposeAsync so a disposed component is not
                // reloaded.
                if (this.DateFilter != null)
                {
                    this.DateFilter.OnDateRangeChanged += OnDateRangeChangedAsync;
                }

                // Subscriptions use the short type name, while loaded data is keyed by
                // assembly-qualified name.
                if (this.HasSubscription)
                {
                    foreach (var type in actualTypes)
                    {
                        await ContentUpdateNotificationService.SubscribeAsync(type.Name, OnContentUpdateAsync);
                    }
                }

                await ReloadAsync();
                await base.OnInitializedAsync();
            }
            catch (Exception ex)
            {
                // Any failure while subscribing or loading is reported through the notification
                // service instead of propagating to the renderer.
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        bool isDisposed;

        /// <summary>
        /// Set after each load so the chart is drawn only in OnAfterRenderAsync, once the canvas
        /// element has been rendered and its reference captured.
        /// </summary>
        bool needsRender;
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (needsRender)
            {
                // The flag is cleared after drawing, so renders that follow without a new load do
                // not send the chart to the script again.
                await RenderChartAsync();
                needsRender = false;
            }
        }

        /// <summary>
        /// Content update handler: requests a render, then reloads and redraws the chart.
        /// </summary>
        private Task OnContentUpdateAsync(object obj)
        {
            StateHasChanged();
            return ReloadAsync();
        }

        /// <summary>
        /// Public entry point for a full refresh; load errors are reported and leave the previous
        /// chart on screen because needsRender stays false.
        /// </summary>
        public async Task ReloadAsync()
        {
            try
            {
                await LoadDataAsync();

                needsRender = true;
                StateHasChanged();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        private async Task LoadDataAsync()
        {
            // On the first load isLoading is already true; later loads switch the spinner on and
            // render before querying.
            if (!isLoading)
            {
                this.isLoading = true;
                this.StateHasChanged();
            }

            // A new dictionary each time, so types missing from this load do not keep rows from an
            // earlier one.
            this.items = new Dictionary<string, IEnumerable<IDaily>>();

            this.types = types
                .Distinct()
                .ToHashSet();

            this.Count = 0;
            // One task per type name; all queries run at once and Task.WhenAll returns their
            // results in the same order as this list.
            var tasks = this.types
                .Select(LoadTypeDataAsync)
                .ToList();

            this.haveData = false;
            foreach (var loadResult in await Task.WhenAll(tasks))
            {
                var (type, result) = loadResult;

                // Only the first non-empty result sets Count and the label dates; for example 7
                // rows give Middle from index 7 / 2 = 3, the fourth row.
                if (Count == 0 && result.Count > 0)
                {
                    Count = result.Count;

                    First = result.FirstOrDefault()?.DateUI;
                    Last = result.LastOrDefault()?.DateUI;
                    Middle = result.ElementAt(Count / 2).DateUI;
                }

                // TryAdd keeps the first entry if a type name were to appear twice.
                this.items.TryAdd(type, result);

                // haveData is true if any type returned rows, even when the type that set Count is
                // a different one.
                this.haveData |= result.Count() > 0;
            }

            this.isLoading = false;
        }

        /// <summary>
        /// Builds and runs the OData query for one row type and returns the type name with its
        /// rows, ascending by Date.
        /// </summary>
        private async Task<(string type, ICollection<IDaily> result)> LoadTypeDataAsync(string type)
        {
            // The key starts as the type name and gains the date range and well name, so each
            // filter combination is cached on its own.
            var cacheKey = type;
            // Each parallel load gets its own service scope, which is disposed when this method
            // returns.
            using var serviceScope = ServiceProvider.CreateScope();

            var service = ViewService.GetGenericService(serviceScope, type);
            // Resolved from the assembly-qualified name only to test for WellProductionCalculation
            // below.
            var actualType = Type.GetType(type);

            this.Queryable = service.Get();

            this.Queryable = this.Queryable.Cast<IDaily>();
            var dataServiceQuery = this.Queryable as DataServiceQuery<IDaily>;

            var queryOptions = new List<string>();
            // Both ends are needed for a date filter; with either one missing the query falls back
            // to the $top limit below.
            if (this.DateFilter?.Start != null && this.DateFilter?.End != null)
            {
                var start = DateFilter.Start.Value.ToUniversalTime();
                var end = DateFilter.End.Value.ToUniversalTime();

                // Both bounds are converted to UTC and written as OData datetime literals, and
                // both are inclusive through ge and le.
                queryOptions.Add($"Date ge {start.ToString("yyyy-MM-ddTHH:mm:ssZ")} and Date le {end.ToString("yyyy-MM-ddTHH:mm:ssZ")}");

                cacheKey = $"{cacheKey}-{DateFilter.Start}-{DateFilter.End}";
            }
            else
            {
                // Without a full date range the result is capped at 100 rows; with a range no row
                // cap is added.
                dataServiceQuery = dataServiceQuery.AddQueryOption("$top", "100");
            }

            if (!string.IsNullOrWhiteSpace(WellNameFilter) && actualType == typeof(WellProductionCalculation))
            {
                // Single quotes are doubled, as OData string literals require, so a name holding
                // an apostrophe stays inside the quoted value.
                var escapedWellName = WellNameFilter.Replace("'", "''");
                queryOptions.Add($"WellName eq '{escapedWellName}'");
                cacheKey = $"{cacheKey}-{WellNameFilter}";
            }

            // Date and well conditions are joined into one $filter expression; with neither
            // present no $filter is added.
            var query = string.Join(" and ", queryOptions);
            if (!string.IsNullOrEmpty(query))
            {
                dataServiceQuery = dataServiceQuery.AddQueryOption("$filter", query);
            }

            // Rows come back in ascending Date order, which First, Middle and Last in
            // LoadDataAsync rely on.
            dataServiceQuery = dataServiceQuery.AddQueryOption("$orderby", "Date asc");

            // The cache is checked only after the query is built, and the key holds the type plus
            // any date range and well name. A reload within the cache lifetime returns the earlier rows without
            // a request.
            if (MemoryCache.TryGetValue(cacheKey, out List<IDaily> result))
            {
                return (type, result);
            }

            var collection = await dataServiceQuery.ToCollectionAsync();
            // A fetched collection is kept for 10 seconds under the filter-specific key.
            MemoryCache.Set(cacheKey, collection, TimeSpan.FromSeconds(10));
            return (type, collection);
        }

        /// <summary>
        /// Reads each row's ValueProperty and CategoryProperty and returns one SeriesItem per row
        /// whose value is a decimal, int or double.
        /// </summary>
        private List<SeriesItem> GetSeriesItems(ChartSeries chartSeries, IEnumerable<IDaily> dailyItems)
        {
            var seriesItems = new List<SeriesItem>();

            // Set for column and spline charts; for them a row with a non-numeric or null value
            // still yields an item with a null Value, so its category keeps a slot.
            var isAreaChart = chartSeries.ChartType == ChartType.ColumnChart || chartSeries.ChartType == ChartType.SplineChart;
            if (dailyItems != null)
            {
                foreach (var dailyItem in dailyItems)
                {
                    decimal? rounded = null;

                    var value = ViewService.GetPropValue(dailyItem, chartSeries.ValueProperty);
                    if (value is decimal)
                    {
                        var decValue = (decimal)value;
                        rounded = decValue;
                    }
                    else if (value is int)
                    {
                        var decValue = (int)value;
                        rounded = decValue;
                    }
                    else if (value is double)
                    {
                        var decValue = (double)value;
                        rounded = (decimal)decValue;
                    }

                    // ScaledValue divides by ScaleDivision, or by 1 when none is set; for example
                    // 2500 with ScaleDivision 1000 gives 2.5.
                    if (rounded.HasValue || isAreaChart)
                    {
                        var dataItem = new SeriesItem
                        {
                            Category = ViewService.GetPropValue(dailyItem, chartSeries.CategoryProperty),
                            Value = rounded,
                            ScaledValue = rounded / (chartSeries.ScaleDivision ?? 1)
                        };

                        seriesItems.Add(dataItem);
                    }
                }
            }

            return seriesItems;
        }

        /// <summary>
        /// Turns one ChartSeries and its rows into Series: one aggregated series for column and
        /// spline charts, otherwise one series per group.
        /// </summary>
        private IEnumerable<Series> GetSeries(ChartSeries chartSeries, IEnumerable<IDaily> dailyItems)
        {
            var series = new List<Series>();

            if (dailyItems != null)
            {
                if (chartSeries.ChartType == ChartType.ColumnChart || chartSeries.ChartType == ChartType.SplineChart)
                {
                    // Rows are grouped by their category, which is cast to string, and each group
                    // becomes one item whose value is the ExecutionType aggregate of the group.
                    var groupedDailyItems = dailyItems.GroupBy(x => (string)ViewService.GetPropValue(x, chartSeries.CategoryProperty));
                    var newSeriesItems = new List<SeriesItem>();

                    var newSeries = new Series
                    {
                        Title = AxisTitle,
                        SeriesItems = newSeriesItems
                    };

                    foreach (var item in groupedDailyItems)
                    {
                        var seriesItems = GetSeriesItems(chartSeries, item);
                        var executedValue = GetExecutedValue(seriesItems, chartSeries.ExecutionType);

                        var dataItem = new SeriesItem
                        {
                            Category = item.Key,
                            Value = executedValue,
                            ScaledValue = executedValue / (chartSeries.ScaleDivision ?? 1),
                        };

                        newSeriesItems.Add(dataItem);
                    }

                    // Percentage turns each value into its share of the total; for example values
                    // 30 and 10 give a total of 40 and become 75 and 25, with ScaledValue worked
                    // out again.
                    if (chartSeries.Transform == ChartSeriesTransform.Percentage)
                    {
                        var total = newSeries.SeriesItems.Sum(x => x.Value);

                        // A zero, negative or null total leaves the values as they are.
                        if (total > 0)
                        {
                            newSeries.SeriesItems.ToList().ForEach(x => { x.Value = (x.Value / total) * 100; x.ScaledValue = x.Value / (chartSeries.ScaleDivision ?? 1); });
                        }
                    }

                    series.Add(newSeries);
                }
                else
                {
                    // With a GroupProperty each distinct value of that property becomes its own
                    // series titled by the value; without one all rows form a single series titled
                    // by the ChartSeries title.
                    var isGroup = !string.IsNullOrEmpty(chartSeries.GroupProperty);
                    var groupedDailyItems = dailyItems.GroupBy(x => isGroup ? $"{ViewService.GetPropValue(x, chartSeries.GroupProperty)}" : chartSeries.Title);
                    foreach (var item in groupedDailyItems)
                    {
                        var seriesItems = GetSeriesItems(chartSeries, item);

                        var newSeries = new Series
                        {
                            Title = item.Key,
                            SeriesItems = seriesItems,
                        };

                        // With an ExecutionType every item in the group is replaced by the group
                        // aggregate and reduced to one item per category.
                        if (chartSeries.ExecutionType != ExecutionType.None)
                        {
                            newSeries.SeriesItems = TransformWithExecutionType(newSeries.SeriesItems, chartSeries.ExecutionType);
                        }

                        series.Add(newSeries);
                    }
                }
            }

            return series;
        }

        /// <summary>
        /// Sets every item's Value and ScaledValue to the aggregate over the whole sequence, then
        /// keeps the first item of each category; for example Sum over items 1, 2 and 3 in two
        /// categories gives two items of 6.
        /// </summary>
        private IEnumerable<SeriesItem> TransformWithExecutionType(IEnumerable<SeriesItem> seriesItems, ExecutionType executionType)
        {
            var executedValue = GetExecutedValue(seriesItems, executionType);
            // The scaled aggregate is worked out over ScaledValue on its own rather than by
            // scaling the aggregated Value.
            var executedScaledValue = GetExecutedScaledValue(seriesItems.ToList(), executionType);
            foreach (var item in seriesItems)
            {
                item.Value = executedValue;
                item.ScaledValue = executedScaledValue;
            }

            seriesItems = seriesItems.DistinctBy(x => x.Category);

            return seriesItems;
        }

        /// <summary>
        /// Aggregates the Value of the items by ExecutionType; an empty sequence gives 0 for Count
        /// and null for every other type.
        /// </summary>
        private decimal? GetExecutedValue(IEnumerable<SeriesItem> seriesItems, ExecutionType executionType)
        {
            decimal? executedValue;

            if (!seriesItems.Any())
            {
                switch (executionType)
                {
                    case ExecutionType.Count:
                        executedValue = 0;
                        break;

                    default:
                        return null;
                }
            }
            else
            {
                switch (executionType)
                {
                    case ExecutionType.Average:
                        executedValue = seriesItems.Average(x => x.Value);
                        break;

                    case ExecutionType.Count:
                        // Count counts distinct values rather than items, so values 5, 5 and 7
                        // give 2.
                        executedValue = seriesItems.DistinctBy(x => x.Value).Count();
                        break;

                    case ExecutionType.Sum:
                        executedValue = seriesItems.Sum(x => x.Value).Value;
                        break;

                    case ExecutionType.Max:
                        executedValue = seriesItems.Max(x => x.Value);
                        break;

                    case ExecutionType.Min:
                        executedValue = seriesItems.Min(x => x.Value);
                        break;

                    default:
                        // Any other execution type, None included, gives the number of items.
                        executedValue = seriesItems.Count();
                        break;
                }
            }

            return executedValue;
        }

        /// <summary>
        /// Same aggregation as GetExecutedValue but over ScaledValue, and with no separate
        /// empty-sequence branch.
        /// </summary>
        private decimal? GetExecutedScaledValue(List<SeriesItem> seriesItems, ExecutionType executionType)
        {
            decimal? executedValue;

            switch (executionType)
            {
                case ExecutionType.Average:
                    executedValue = seriesItems.Average(x => x.ScaledValue);
                    break;

                case ExecutionType.Count:
                    executedValue = seriesItems.DistinctBy(x => x.ScaledValue).Count();
                    break;

                case ExecutionType.Sum:
                    executedValue = seriesItems.Sum(x => x.ScaledValue).Value;
                    break;

                case ExecutionType.Max:
                    executedValue = seriesItems.Max(x => x.ScaledValue);
                    break;

                case ExecutionType.Min:
                    executedValue = seriesItems.Min(x => x.ScaledValue);
                    break;

                default:
                    executedValue = seriesItems.Count();
                    break;
            }

            return executedValue;
        }

        /// <summary>
        /// Reports an exception through the notification service.
        /// </summary>
        private void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// Date filter handler: any change of range reloads all types with the new bounds.
        /// </summary>
        private Task OnDateRangeChangedAsync(DateRange dateRange)
        {
            return ReloadAsync();
        }

        private string Format(object value)
        {
            var formatString = string.IsNullOrEmpty(FormatString) ? "{0}" : FormatString;
            if (value != null && value is DateTime)
            {
                var date = (DateTime)value;
                // With fewer than 10 rows every date is labeled; other dates return an empty
                // string so the axis shows at most three labels.
                if (Count < 10 || date.CompareTo(First) == 0 || date.CompareTo(Last) == 0 || date.CompareTo(Middle) == 0 )
                {
                    return string.Format(formatString, date.ToLocalTime());
                }
            }
            else
            {
                // Non-date values are always formatted; a null value gives an empty string.
                if (value != null)
                {
                    return string.Format(formatString, value);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Formats a value-axis number as its value rounded to 2 places followed by one "/value ×
        /// scale" part per ScaleDivision; for example 2.5 with scales of 1000 gives "2.5/2500".
        /// </summary>
        private string FormatValueAxis(object value)
        {
            var formatString = $"{value}";

            if (value is double)
            {
                var doubleValue = (double)value;
                // Zero and any non-double value are shown as they are, with no scaled parts.
                if (doubleValue != 0)
                {
                    formatString = $"{Math.Round(doubleValue, 2)}";
                    foreach (var scale in scales)
                    {
                        formatString += $"/{doubleValue * (double)scale}";
                    }
                }
            }

            return formatString;
        }

        /// <summary>
        /// get actual types
        /// </summary>
        ICollection<Type> GetActualTypes()
        {
            // Returns TType plus each distinct ActualType of the series, and rebuilds the types
            // name set in step; TType must be set, as its name is read here.
            var actualTypes = new HashSet<Type>();

            types = new HashSet<string>();
            actualTypes.Add(this.TType);
            types.Add(this.TType.AssemblyQualifiedName);

            foreach (var item in this.ChartSeries)
            {
                // A series type is added only once, tracked by its assembly-qualified name.
                if (item.ActualType != null && !types.Contains(item.ActualType.AssemblyQualifiedName))
                {
                    types.Add(item.ActualType.AssemblyQualifiedName);
                    actualTypes.Add(item.ActualType);
                }
            }

            return actualTypes;
        }

        /// <summary>
        /// Hides the canvas while there is no data.
        /// </summary>
        string GetChartClassName()
        {
            if (!haveData)
            {
                return "hidden-chart";
            }

            return string.Empty;
        }

        /// <summary>
        /// Hides the empty placeholder as soon as there is data, the reverse of GetChartClassName.
        /// </summary>
        string GetEmptyClassName()
        {
            if (haveData)
            {
                return "hidden-chart";
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the format string when one is given, otherwise the value's own text; a null value
        /// with no format gives null.
        /// </summary>
        private string GetFormattedString(string formatString, object value)
        {
            if (!string.IsNullOrEmpty(formatString))
            {
                return string.Format(formatString, value);
            }
            else if (value != null)
            {
                return value.ToString();
            }

            return null;
        }

        /// <summary>
        /// Draws only when rows exist; otherwise the canvas stays hidden and the script is not
        /// called.
        /// </summary>
        private async Task RenderChartAsync()
        {
            if (haveData)
            {
                var data = BuildChartConfig();

                await JSRuntime.InvokeVoidAsync("renderChart", canvas, data);
            }
        }

        /// <summary>
        /// Builds the anonymous Chart.js configuration object: series become datasets aligned on
        /// one shared, sorted set of category labels.
        /// </summary>
        private object BuildChartConfig()
        {
            // Each ChartSeries is turned into Series from the data loaded for its actual type.
            var allSeries = new List<(Series series, ChartSeries chartSeries)>();
            // Series are processed in Sequence order, which sets both the dataset order and the
            // palette index each one gets.
            foreach (var item in ChartSeries.OrderBy(x => x.Sequence))
            {
                var actualType = item.ActualType ?? TType;
                IEnumerable<IDaily> itemData = null;
                // A series without ActualType uses TType's rows; a type with no loaded rows gives
                // null, for which GetSeries returns no series.
                items?.TryGetValue(actualType.AssemblyQualifiedName, out itemData);

                var addedSeries = GetSeries(item, itemData);
                foreach (var s in addedSeries)
                {
                    allSeries.Add((s, item));
                }
            }

            // The labels (categories) are built once, from each SeriesItem's Category rather than from
            // the series names.
            var distinctCategories = allSeries.SelectMany(s => s.series.SeriesItems).Select(si => si.Category).Distinct().OrderBy(c => c).ToList();
            // Count comes from the rows, not from the number of categories, so with 10 or more
            // rows most date labels here are blank.
            var label = distinctCategories.Select(c => Format(c)).ToList();

            var colors = FensaNor.CentralizedDatabaseSystem.Shared.Constants.Constant.Colors;
            var i = -1;
            var datasets = new List<object>();
            foreach (var (series, item) in allSeries)
            {
                ++i;
                // Each dataset has one value per shared category; a category the series lacks gets
                // 0 so all datasets line up with the labels.
                var data = distinctCategories.Select(l => series.SeriesItems.FirstOrDefault(si => si.Category.Equals(l))?.ScaledValue ?? 0m).ToList();

                // Grouped series and series without their own Color take the palette colour at the
                // dataset index modulo the palette length; for example with 8 colours the tenth
                // dataset uses the second colour.
                var backgroundColor = (string.IsNullOrEmpty(item.Color) || !string.IsNullOrEmpty(item.GroupProperty)) ? colors[i % colors.Length] : item.Color;
                var borderColor = backgroundColor;

                // Enum names are mapped to Chart.js type names: Column becomes bar, Donut becomes
                // doughnut and Area becomes line, with fill set only for the area type.
                var chartType = item.ChartType.ToString().Replace("Chart", "").ToLower();
                if (chartType == "donut") { chartType = "doughnut"; }
                if (chartType == "area") { chartType = "line"; }
                if (chartType == "column") { chartType = "bar"; }

                datasets.Add(new
                {
                    label = series.Title,
                    data,
                    backgroundColor,
                    borderColor,
                    fill = (item.ChartType == ChartType.AreaChart),
                    type = chartType
                });
            }

            // Fallback: the chart's own type follows the first ChartSeries.
            var config = new
            {
                type = ChartSeries.First().ChartType.ToString().Replace("Chart", "").ToLower() is var t && t == "donut" ? "doughnut" : (t == "area" ? "line" : (t == "column" ? "bar" : t)),
                data = new
                {
                    labels = label,
                    datasets,
                },
                options = new
                {
                    responsive = true,
                    interaction = new
                    {
                        mode = "index",
                        intersect = false,
                    },
                    plugins = new
                    {
                        legend = new
                        {
                            display = Chart.ShowLegend,
                            position = Chart.LegendPosition.ToString().ToLower(),
                        },
                        tooltip = new
                        {
                            enabled = true,
                        },
                    },
                    scales = new
                    {
                        x = new
                        {
                            title = new
                            {
                                display = true,
                                text = "Date",
                            },
                            ticks = new
                            {
                                stepSize = Step,
                            },
                        },
                        y = new
                        {
                            title = new
                            {
                                display = true,
                                text = AxisTitle,
                            },
                            min = ValueAxisMin,
                            max = ValueAxisMax,
                            ticks = new
                            {
                                stepSize = ValueAxisStep,
                            },
                        },
                    }
                },
            };

            // Returned as an anonymous object for the JavaScript call; it also reads
            // ChartSeries.First(), so at least one ChartSeries must exist when data is drawn.
            return config;
        }

        /// <summary>
        /// Returns a ChartRemarkArea keyed by the type's full name followed by the category, or
        /// null when the series does not allow remarks.
        /// </summary>
        RenderFragment GetChartRemarkArea(ChartSeries chartSeries, Type type, object category)
        {
            if (chartSeries.AllowRemark)
            {
                var key = $"{type.FullName}{category}";

                return builder =>
                {
                    builder.OpenComponent<ChartRemarkArea>(11);
                    builder.AddComponentParameter(12, "Key", key);
                    // SetKey with the same key keeps the remark component tied to its type and
                    // category across renders.
                    builder.SetKey(key);
                    builder.CloseComponent();
                };
            }

            return null;
        }

        /// <summary>
        /// Builds a tooltip line of the form "label : value" followed by the remark area for that
        /// category.
        /// </summary>
        RenderFragment GetTooltip(ChartSeries series, Type type, SeriesItem data)
        {
            return builder =>
            {
                builder.OpenElement(13, "div");
                // Aggregated series show their title, since one value stands for the whole series;
                // others show the category passed through FormatString.
                builder.AddContent(14, series.ExecutionType != ExecutionType.None ? series.Title : string.Format(FormatString, data.Category));
                builder.AddContent(15, " : ");
                builder.AddContent(16, GetFormattedString(series.ValueFormatString, data.Value));
                builder.AddContent(18, GetChartRemarkArea(series, type, data.Category));
                builder.CloseElement();
            };
        }

        /// <summary>
        /// Builds the canvas and the spinner by hand; the canvas reference is captured on each
        /// render for RenderChartAsync.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "canvas");
            builder.AddAttribute(1, "class", GetChartClassName());
            builder.AddAttribute(2, "style", Chart?.Style);
            builder.AddElementReferenceCapture(3, value => canvas = value);
            builder.CloseElement();

            builder.OpenComponent<Spin>(5);
            builder.AddComponentParameter(6, "Style", "top: 30%;");
            // The spinner covers the placeholder while isLoading is true; the placeholder hides
            // itself once data exist.
            builder.AddComponentParameter(7, "Spinning", isLoading);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.OpenComponent<Empty>(9);
                childBuilder.AddComponentParameter(10, "Class", GetEmptyClassName());
                childBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Detaches the date filter handler and content update handlers so a disposed component is
        /// not reloaded.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            try
            {
                // The flag makes a second call do nothing.
                if (!isDisposed)
                {
                    if (DateFilter != null)
                    {
                        DateFilter.OnDateRangeChanged -= OnDateRangeChangedAsync;
                    }

                    if (this.HasSubscription)
                    {
                        // GetActualTypes is worked out again here and must give the same short
                        // names used when subscribing, so the same handlers are removed.
                        foreach (var type in GetActualTypes())
                        {
                            await ContentUpdateNotificationService.RemoveHandlerAsync(type.Name, OnContentUpdateAsync);
                        }
                    }

                    isDisposed = true;
                }
            }
            catch (Exception ex)
            {
                // Errors during cleanup are written to the console rather than thrown from
                // disposal.
                Console.WriteLine(ex);
            }
        }
    }
}
