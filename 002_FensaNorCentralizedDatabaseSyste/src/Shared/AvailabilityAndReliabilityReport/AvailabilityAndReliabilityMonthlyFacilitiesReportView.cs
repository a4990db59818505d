/*
 * Shows one table row per facility for a chosen month, computed in memory from a year of daily
 * records. The MonthSelector stores the month in dateRange and calls LoadAsync, which fetches that
 * year's records into items. Each render then groups the records by EquipmentType and, for each
 * group, takes the chosen month's records and the records from January to that month. Each row
 * holds four day totals followed by six percentages.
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

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

/// <summary>
/// The monthly facilities report: for the chosen month, one row per facility (equipment type)
/// with its interruption, standby and on-duty days and its availability and reliability for the
/// month, the year to that month (YTD) and the whole year (YEP).
/// </summary>
public class AvailabilityAndReliabilityMonthlyFacilitiesReportView : ComponentBase
{
    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }

    private DateRange dateRange = new();
    private List<DailyAvailabilityAndReliability> items = new();

    /// <summary>
    /// Uses today until the selector sets a start, so the first render already shows the current
    /// year's table.
    /// </summary>
    private DateTime Month => dateRange.Start ?? DateTime.Today;

    /// <summary>
    /// Takes no argument: the month comes from dateRange, so DateRangeChanged must have stored the
    /// new range before OnChanged fires.
    /// </summary>
    private async Task LoadAsync()
    {
        try
        {
            // The service is resolved from a scope that is disposed when the load ends, so nothing
            // it holds carries over to the next load.
            using var scope = ServiceProvider.CreateScope();
            items = await scope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyAvailabilityAndReliability, ICentralizedDatabaseSystemUnitOfWork>>().GetYearAsync(Month.Year);
        }
        catch (Exception ex)
        {
            // If a load fails, the previous records stay in items.
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.AddMarkupContent(6, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">Availability And Reliability Facilities Report</span>");
        // Cannot be cleared: it picks the current month at start and so loads the first report.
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
        builder.OpenComponent<AvailabilityAndReliabilityTableView>(14);
        builder.AddComponentParameter(15, "Year", Month.Year);
        builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(rows =>
        {
            // Groups are sorted by EquipmentType. With no records loaded, the table gets no rows.
            foreach (var facility in items.GroupBy(x => x.EquipmentType).OrderBy(x => x.Key))
            {
                // ToList runs each filter only once, because month feeds four sums and two
                // measures, and yearToDate feeds two measures. For example, choosing month 6 keeps
                // June in month and January to June in yearToDate.
                var month = facility.Where(x => x.DateUI.Month == Month.Month).ToList();
                var yearToDate = facility.Where(x => x.DateUI.Month <= Month.Month).ToList();
                rows.OpenComponent<AvailabilityAndReliabilityTableRow>(17);
                rows.AddComponentParameter(18, "RowName", facility.Key);
                rows.AddComponentParameter(19, "ChildContent", (RenderFragment)(cells =>
                {
                    // In the order of the table view's header columns.
                    foreach (var days in new[] { month.Sum(x => x.Downtime), month.Sum(x => x.Maintenance), month.Sum(x => x.Standby), month.Sum(x => x.Uptime) })
                    {
                        // Each cell reuses sequences 20 to 22 on every pass of the loop.
                        cells.OpenElement(20, "td");
                        cells.AddAttribute(21, "class", "text-center");
                        cells.AddContent(22, days);
                        cells.CloseElement();
                    }
                    // The percentages follow the day totals and are drawn by the same item
                    // component as the dashboard's table. The facility group covers the whole
                    // loaded year.
                    foreach (var percentage in new[] { month.Availability(), month.Reliability(), yearToDate.Reliability(), yearToDate.Availability(), facility.Reliability(), facility.Availability() })
                    {
                        cells.OpenComponent<DoubleMonthlyAvailabilityAndReliabilityDashboardDataItem>(23);
                        cells.AddComponentParameter(24, "Percentage", percentage);
                        cells.CloseComponent();
                    }
                }));
                rows.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
