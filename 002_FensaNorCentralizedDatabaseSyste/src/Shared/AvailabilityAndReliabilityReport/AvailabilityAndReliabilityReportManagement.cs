/*
 * Lays out the availability and reliability page: a header with a month selector, and below it the
 * report grid, which this component drives from outside. When the selector reports a new range,
 * DateRangeChanged stores it in dateRange. Its OnChanged callback then pushes that range into the
 * grid's filter and reloads the grid, so the grid is filtered only after the selector has
 * reported.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

/// <summary>
/// The report management page's content: a month filter over the grid of availability and
/// reliability records, which adds, edits and deletes them through its dialog.
/// </summary>
public class AvailabilityAndReliabilityReportManagement : ComponentBase
{
    /// <summary>
    /// Starts as an empty DateRange and is replaced by each value the selector reports through
    /// DateRangeChanged. The current value is handed back to the selector on every render.
    /// </summary>
    private DateRange dateRange = new();
    /// <summary>
    /// Assigned by the reference capture when the grid first renders. ReloadAsync dereferences it,
    /// so that method depends on the first render having run.
    /// </summary>
    private AvailabilityAndReliabilityReportGrid grid;

    private Task ReloadAsync()
    {
        // The filter is set just before the reload, so the grid queries with the range the
        // selector last reported.
        grid.Filter.DateRange = dateRange;
        return grid.ReloadAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.AddMarkupContent(6, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">Availability And Reliability</span>");
        builder.OpenComponent<MonthSelector>(7);
        builder.AddComponentParameter(8, "DateRange", dateRange);
        builder.AddComponentParameter(9, "DateRangeChanged", EventCallback.Factory.Create<DateRange>(this, value => { dateRange = value; }));
        builder.AddComponentParameter(10, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, () => ReloadAsync()));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "main");
        builder.AddAttribute(12, "class", "flex-1 overflow-hidden bg-base-100");
        builder.OpenComponent<AvailabilityAndReliabilityReportGrid>(13);
        // This capture gives ReloadAsync the live grid instance, whose Filter and ReloadAsync it
        // calls.
        builder.AddComponentReferenceCapture(14, value => grid = (AvailabilityAndReliabilityReportGrid)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
