/*
 * Shows the PE report for one picked month. The header's MonthSelector shares the dateRange field
 * and calls ReloadAsync when it changes. ReloadAsync fetches the report for the first day of that
 * month into the report field, with isLoading set while it waits. The render then shows one of
 * three things: a spinner, a note that the month has no report, or one list entry per Sections row
 * with its count. The report is fetched only through that OnChanged callback.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.PEMonthlyReports;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.PEMonthlyReports;

/// <summary>
/// The PE report of the month picked (dated the month's first day, UTC): each of its sections with
/// the number of rows it holds, or a note that the month has no report.
/// </summary>
public class PEMonthlyReportDataListView : ComponentBase
{
    /// <summary>
    /// Each tuple pairs a list title with a selector that counts one collection of the report. The
    /// array order is the display order. Adding a section only needs a new tuple here.
    /// </summary>
    private static readonly (string Title, Func<PEReport, int> Rows)[] Sections =
    [
        ("Daily HIP sales", report => report.DailyHIPSales.Count),
        ("Daily FPSO sales", report => report.DailyFPSOSales.Count),
        ("Daily gas metering", report => report.DailyGasMeterings.Count),
        ("Daily condensate calculated", report => report.DailyCondensateCalculateds.Count),
        ("Daily HIP field", report => report.DailyHIPFieldDs.Count),
        ("Daily FPSO field", report => report.DailyFPSOFieldDs.Count),
        ("Monthly reservoirs", report => report.MonthlyReservoirs.Count),
        ("Monthly reservoir production", report => report.MonthlyReservoirProductions.Count),
        ("Monthly well production", report => report.MonthlyWellProductions.Count),
        ("Monthly well tests", report => report.MonthlyWellTests.Count),
        ("Daily estimated well gas production", report => report.DailyEstimatedWellGasProductions.Count),
        ("Daily allocated well gas production", report => report.DailyAllocatedWellGasProductions.Count),
    ];

    [Inject]
    private IPEMonthlyReportService PEMonthlyReportService { get; set; } = default!;

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    /// <summary>
    /// The same instance is handed to MonthSelector, so ReloadAsync and the empty-month note read
    /// whatever Start the selector leaves in it.
    /// </summary>
    private DateRange dateRange = new();

    /// <summary>
    /// Null until a fetch returns a report, and null again when the service returns none for the
    /// month.
    /// </summary>
    private PEReport report;

    private bool isLoading;

    private async Task ReloadAsync()
    {
        // With no month picked, it returns at once and leaves both report and isLoading unchanged.
        if (dateRange.Start is not { } start)
        {
            return;
        }

        // Set before the await, so the render Blazor does when the async handler first yields
        // shows the spinner.
        isLoading = true;
        try
        {
            // Any day of the picked month maps to that month's day 1 at 00:00 with a zero offset.
            // For example, day 17 of month 3 becomes day 1 of month 3, 00:00 UTC.
            report = await PEMonthlyReportService.GetPEMonthlyReportAsync(new DateTimeOffset(start.Year, start.Month, 1, 0, 0, 0, TimeSpan.Zero));
        }
        catch (Exception ex)
        {
            // A failed fetch is reported through the notifier instead of being thrown out of the
            // event handler.
            BrinotroNotificationService.NotifyException(ex);
        }
        // Sits after the try/catch, so the spinner clears on both success and failure.
        isLoading = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.AddMarkupContent(6, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">PE Monthly Report</span>");
        builder.OpenComponent<MonthSelector>(7);
        builder.AddComponentParameter(8, "DateRange", dateRange);
        builder.AddComponentParameter(9, "AllowClear", false);
        // The DateTime? the selector passes is not used. ReloadAsync reads dateRange.Start
        // instead.
        builder.AddComponentParameter(10, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, ReloadAsync));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "main");
        builder.AddAttribute(12, "class", "flex-1 overflow-x-hidden overflow-y-auto p-4");
        // Loading is checked first, so a fetch in progress shows the spinner rather than the
        // previous report or the empty note.
        if (isLoading)
        {
            builder.AddMarkupContent(13, "<span class=\"loading loading-spinner\"></span>");
        }
        else if (report is null)
        {
            builder.OpenElement(14, "p");
            builder.AddAttribute(15, "class", "text-base-content");
            // MMM yyyy gives a short month name and a four-digit year. A null Start formats as
            // nothing.
            builder.AddContent(16, $"No PE report for {dateRange.Start:MMM yyyy}.");
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(17, "ul");
            builder.AddAttribute(18, "class", "menu rounded-box bg-base-100 text-base-content");
            // Inside the loop, sequence numbers 19 and 20 repeat for each entry. The diff matches
            // the entries by their order.
            foreach (var (title, rows) in Sections)
            {
                builder.OpenElement(19, "li");
                builder.AddContent(20, $"{title}: {rows(report)}");
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
