/*
 * Renders the frame of the yearly report table: a two-row header and a tbody that holds the
 * caller's rows. The first header row has the report name, Measure, a "Months" group spanning
 * twelve columns, then YTD, YEP and Q1–Q4. The second header row fills the twelve month columns,
 * built from Year. The frame adds no body cells, so each child row must supply its cells in this
 * same column order.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;
public class AvailabilityAndReliabilityDashboardTableView : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public int Year { get; set; }
    [Parameter]
    public string ReportName { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.OpenElement(1, "div");
        __builder.AddAttribute(2, "class", "ant-descriptions ant-descriptions-bordered ant-descriptions-small");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "ant-descriptions-view");
        __builder.OpenElement(5, "table");
        __builder.AddAttribute(6, "class", "table-bordered");
        __builder.OpenElement(7, "thead");
        // Every cell in this row except "Months" spans both header rows, so the second header row
        // only has to fill the twelve columns under the colspan.
        __builder.OpenElement(8, "tr");
        __builder.OpenElement(9, "th");
        __builder.AddAttribute(10, "rowspan", "2");
        __builder.AddAttribute(11, "style", "width:6%;");
        __builder.AddAttribute(12, "class", "text-center");
        __builder.AddContent(13, ReportName);
        __builder.CloseElement();
        __builder.AddMarkupContent(14, "\n                        ");
        __builder.AddMarkupContent(15, "<th rowspan=\"2\" style=\"width:5%\" class=\"text-center\">Measure</th>\n                        ");
        __builder.AddMarkupContent(16, "<th colspan=\"12\" class=\"text-center\">Months</th>\n                        ");
        __builder.AddMarkupContent(17, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">YTD</th>\n                        ");
        __builder.AddMarkupContent(18, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">YEP</th>\n                        ");
        __builder.AddMarkupContent(19, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">Q1</th>\n                        ");
        __builder.AddMarkupContent(20, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">Q2</th>\n                        ");
        __builder.AddMarkupContent(21, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">Q3</th>\n                        ");
        __builder.AddMarkupContent(22, "<th rowspan=\"2\" style=\"width:3%\" class=\"text-center\">Q4</th>");
        __builder.CloseElement();
        __builder.AddMarkupContent(23, "\n                    ");
        __builder.OpenElement(24, "tr");
        // Year must lie between 1 and 9998: the constructor rejects 0, which is also the unset
        // default, and AddYears(1) fails for 9999.
        DateTime dateTime = new DateTime(Year, 1, 1);
        // Starting on 1 January and adding one month until reaching 1 January of the next year
        // gives exactly twelve passes, January through December.
        for (DateTime dateTime2 = dateTime.AddYears(1); dateTime < dateTime2; dateTime = dateTime.AddMonths(1))
        {
            // The same sequence numbers are used on every pass, which the render tree allows for
            // elements produced in a loop.
            __builder.OpenElement(25, "th");
            __builder.AddAttribute(26, "style", "width:5%");
            __builder.AddAttribute(27, "class", "text-center");
            // "MMM-yy" gives the current culture's short month name and a two-digit year, such as
            // "Jan-" followed by the last two digits of Year.
            __builder.AddContent(28, dateTime.ToString("MMM-yy"));
            __builder.CloseElement();
        }
        // Closes the month row and then the thead.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(29, "\n                ");
        __builder.OpenElement(30, "tbody");
        __builder.AddContent(31, ChildContent);
        __builder.CloseElement();
        // Closes the table and then the three divs that wrap it, from the innermost out.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
