/*
 * Builds a yearly availability and reliability dashboard from daily records. The MonthSelector
 * stores the chosen month in dateRange and triggers LoadAsync, which fetches the records for that
 * month's year into items. Every render then derives all its figures from items in memory. The
 * same Measures pair drives the YTD cards, the two rows per facility in the table and the two
 * chart series, so adding a measure extends all three. YTD always means January up to the chosen
 * month across the whole dashboard.
 */
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

/// <summary>
/// The facilities dashboard for the chosen month's year: overall availability and reliability to
/// that month (YTD), a table with each facility's (equipment type's) figures per month, YTD,
/// whole year (YEP) and quarter, and a chart of the overall figures per month.
/// </summary>
public class AvailabilityAndReliabilityDashboardView : ComponentBase
{
    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }

    private DateRange dateRange = new();
    private List<DailyAvailabilityAndReliability> items = new();

    /// <summary>
    /// Falls back to today while dateRange has no start, so the first render already has a year to
    /// show.
    /// </summary>
    private DateTime Month => dateRange.Start ?? DateTime.Today;

    /// <summary>
    /// Keeps the records whose month is at or before the chosen one. With one year loaded, choosing
    /// month 3 keeps January to March.
    /// </summary>
    private IEnumerable<DailyAvailabilityAndReliability> YearToDate(IEnumerable<DailyAvailabilityAndReliability> records)
        => records.Where(x => x.DateUI.Month <= Month.Month);

    /// <summary>
    /// The DateTime? that the selector passes is ignored and Month is read instead, so this relies
    /// on DateRangeChanged having stored the new range first.
    /// </summary>
    private async Task LoadAsync()
    {
        try
        {
            // The service is resolved from its own scope, which is disposed when the load ends, so
            // neither the service nor what it holds outlives a single load.
            using var scope = ServiceProvider.CreateScope();
            items = await scope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyAvailabilityAndReliability, ICentralizedDatabaseSystemUnitOfWork>>().GetYearAsync(Month.Year);
        }
        catch (Exception ex)
        {
            // On failure, items keeps the previous load's records, so the dashboard keeps showing
            // the earlier figures.
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// The months of the year that hold figures, with the measure over all facilities.
    /// </summary>
    private List<DataItem> MonthlyItems(Func<IEnumerable<DailyAvailabilityAndReliability>, double?> measure)
        => items.GroupBy(x => x.DateUI.Month).OrderBy(x => x.Key)
            .Select(x => new { x.Key, Percentage = measure(x) })
            .Where(x => x.Percentage.HasValue)
            .Select(x => new DataItem { Month = new DateTime(Month.Year, x.Key, 1).ToString("MMM-yy"), Percentage = x.Percentage.Value })
            .ToList();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.AddMarkupContent(6, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">Availability And Reliability Facilities Dashboard</span>");
        // Cannot be cleared: it picks the current month at start and so loads the first dashboard.
        builder.OpenComponent<MonthSelector>(7);
        builder.AddComponentParameter(8, "AllowClear", false);
        builder.AddComponentParameter(9, "DateRange", dateRange);
        builder.AddComponentParameter(10, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => { dateRange = value; }));
        builder.AddComponentParameter(11, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, LoadAsync));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(12, "main");
        builder.AddAttribute(13, "class", "flex-1 overflow-auto bg-base-100");
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "flex flex-wrap");
        // Adds one card per measure. A null measure shows no text, and a value of 87.456 shows as
        // 87.46%.
        foreach (var (title, measure) in Measures)
        {
            var percentage = measure(YearToDate(items));
            builder.OpenComponent<AvailabilityAndReliabilityGlobalItemView>(16);
            builder.AddComponentParameter(17, "Year", Month.Year);
            builder.AddComponentParameter(18, "Title", title + " YTD");
            builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(value => value.AddContent(20, percentage.HasValue ? $"{percentage:0.00}%" : null)));
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "p-2");
        builder.OpenComponent<AvailabilityAndReliabilityDashboardTableView>(23);
        builder.AddComponentParameter(24, "Year", Month.Year);
        builder.AddComponentParameter(25, "ReportName", "Facilities");
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(rows =>
        {
            // Facilities are taken in key order, and each gives one table row per measure. The
            // rows share sequence numbers, and the loop emits them in a fixed order.
            foreach (var facility in items.GroupBy(x => x.EquipmentType).OrderBy(x => x.Key))
            {
                foreach (var (title, measure) in Measures)
                {
                    rows.OpenComponent<AvailabilityAndReliabilityDashboardTableRow>(27);
                    // Only the first row of a facility carries its name, spanning both rows.
                    rows.AddComponentParameter(28, "Title", title == Measures[0].Title ? facility.Key : null);
                    // The span comes from Measures.Length, so adding a measure keeps the facility
                    // name covering all of that facility's rows.
                    rows.AddComponentParameter(29, "RowSpan", Measures.Length.ToString());
                    rows.AddComponentParameter(30, "Measure", title);
                    rows.AddComponentParameter(31, "ChildContent", (RenderFragment)(cells => BuildCells(cells, facility, measure)));
                    rows.CloseComponent();
                }
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        // Each series takes its data from MonthlyItems, so months whose measure is null are left
        // out of the series rather than plotted as zero.
        builder.OpenComponent<RadzenChart>(32);
        builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(series =>
        {
            foreach (var (title, measure) in Measures)
            {
                series.OpenComponent<RadzenLineSeries<DataItem>>(34);
                series.AddComponentParameter(35, "Title", title);
                series.AddComponentParameter(36, "Data", MonthlyItems(measure));
                series.AddComponentParameter(37, "CategoryProperty", nameof(DataItem.Month));
                series.AddComponentParameter(38, "ValueProperty", nameof(DataItem.Percentage));
                series.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The order here matters: the first entry's title marks the row that carries the facility
    /// name, and the cards, rows and series all appear in this order.
    /// </summary>
    private static readonly (string Title, Func<IEnumerable<DailyAvailabilityAndReliability>, double?> Measure)[] Measures =
    {
        ("Availability", AvailabilityAndReliabilityExtensions.Availability),
        ("Reliability", AvailabilityAndReliabilityExtensions.Reliability),
    };

    /// <summary>
    /// The cells after the measure, in the table view's header order: the twelve months, YTD,
    /// YEP (the whole year), then the four quarters.
    /// </summary>
    private void BuildCells(RenderTreeBuilder builder, IEnumerable<DailyAvailabilityAndReliability> records, Func<IEnumerable<DailyAvailabilityAndReliability>, double?> measure)
    {
        // There are eighteen periods in all: months 1 to 12, then YTD, then the whole year, then
        // quarters numbered by (month - 1) / 3. For example, month 5 gives 4 / 3 = 1, the second
        // quarter, and month 12 gives 3, the fourth.
        var periods = Enumerable.Range(1, 12).Select(month => records.Where(x => x.DateUI.Month == month))
            .Append(YearToDate(records))
            .Append(records)
            .Concat(Enumerable.Range(0, 4).Select(quarter => records.Where(x => (x.DateUI.Month - 1) / 3 == quarter)));
        foreach (var period in periods)
        {
            // Sequence 0 repeats for each period, and the periods are always emitted in the same
            // order.
            builder.OpenComponent<DoubleMonthlyAvailabilityAndReliabilityDashboardDataItem>(0);
            builder.AddComponentParameter(1, "Percentage", measure(period));
            builder.CloseComponent();
        }
    }
}
