/*
 * Renders a bordered table inside three nested div wrappers, with a fixed header of eleven
 * columns. The columns are the facility name, day totals for unplanned interruption, planned
 * interruption, standby and on-duty, and then availability and reliability percentages for the
 * period, year to date and YEP. The caller's content goes into the tbody, so rows such as
 * AvailabilityAndReliabilityTableRow fill the body. Each row must supply cells that line up with
 * the eleven headers.
 */
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

public class AvailabilityAndReliabilityTableView : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public int Year { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The integer passed with each builder call is a sequence number that Blazor uses to match
        // frames between renders, so each call site must keep its own fixed number.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "p-2");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "ant-descriptions ant-descriptions-bordered ant-descriptions-small");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "ant-descriptions-view");
        __builder.OpenElement(6, "table");
        __builder.AddAttribute(7, "class", "table-bordered");
        __builder.AddMarkupContent(8, "<thead><tr><th style=\"width:15%;\" class=\"text-center\">Facilities</th>\n                        <th style=\"width:4%\" class=\"text-center\">Total Unplanned Interruption (day)</th>\n                        <th style=\"width:4%\" class=\"text-center\">Total Planned Interruption (day)</th>\n                        <th style=\"width:4%\" class=\"text-center\">Total Standby (day)</th>\n                        <th style=\"width:4%\" class=\"text-center\">Total On-duty (day)</th>\n                        <th style=\"width:4%\" class=\"text-center\">Availability (%)</th>\n                        <th style=\"width:4%\" class=\"text-center\">Reliability (%)</th>\n                        <th style=\"width:4%\" class=\"text-center\">YTD Reliability (%)</th>\n                        <th style=\"width:4%\" class=\"text-center\">YTD Availability (%)</th>\n                        <th style=\"width:4%\" class=\"text-center\">YEP Reliability (%)</th>\n                        <th style=\"width:4%\" class=\"text-center\">YEP Availability (%)</th></tr></thead>\n                ");
        __builder.OpenElement(9, "tbody");
        __builder.AddContent(10, ChildContent);
        // These five CloseElement calls close the tbody, the table and the three divs, innermost
        // first, matching the five OpenElement calls above.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
