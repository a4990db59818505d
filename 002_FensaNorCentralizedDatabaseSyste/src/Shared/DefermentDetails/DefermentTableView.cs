/*
 * Builds a bordered report table and puts the caller's ChildContent in its body. The header holds
 * the ReportName, a Unit column, one column per month of Year, then YTD, YEP and four quarter
 * columns. Rows such as those from DefermentTableRow supply the title and unit cells and then
 * their own cells, which line up with the 18 columns after Unit. Attributes prefixed data- are
 * carried on the table, the header row and the cells alongside the CSS styling.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class DefermentTableView : ComponentBase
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
        __builder.AddAttribute(1, "class", "p-1");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class",
            "ant-descriptions ant-descriptions-bordered ant-descriptions-small");
        __builder.OpenElement(4, "div");
        __builder.AddAttribute(5, "class", "ant-descriptions-view");
        __builder.OpenElement(6, "table");
        __builder.AddAttribute(7, "class", "table-bordered");
        __builder.AddAttribute(8, "id", "tableId");
        __builder.AddAttribute(9, "data-cols-width", "25");
        __builder.OpenElement(10, "thead");
        __builder.OpenElement(11, "tr");
        __builder.AddAttribute(12, "data-height", "48");
        __builder.OpenElement(13, "th");
        __builder.AddAttribute(14, "style", "width:15%;");
        __builder.AddAttribute(15, "class", "text-center");
        __builder.AddAttribute(16, "data-fill-color", "0092CDDC");
        __builder.AddAttribute(17, "data-a-v", "middle");
        __builder.AddContent(18, ReportName);
        __builder.CloseElement();
        __builder.AddMarkupContent(19, "\n                        ");
        __builder.AddMarkupContent(20, "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">Unit</th>");
        // Year must be between 1 and 9998. new DateTime throws for values outside 1 to 9999,
        // including the unset default of 0, and AddYears(1) throws for 9999.
        DateTime yearStart = new DateTime(Year, 1, 1);
        DateTime yearEnd = yearStart.AddYears(1);
        // Stepping by whole months from 1 January up to, but not including, 1 January of the next
        // year yields exactly twelve columns. For Year 2024 the headers run Jan-24 through Dec-24,
        // with month names taken from the current culture.
        for (DateTime date = yearStart; date < yearEnd; date = date.AddMonths(1))
        {
            // The loop reuses sequence numbers 21 to 26 on every pass, as Blazor expects for
            // markup emitted from a single source position.
            __builder.OpenElement(21, "th");
            __builder.AddAttribute(22, "style", "width:4%");
            __builder.AddAttribute(23, "class", "text-center");
            __builder.AddAttribute(24, "data-fill-color", "0092CDDC");
            __builder.AddAttribute(25, "data-a-v", "middle");
            __builder.AddContent(26, date.ToString("MMM-yy"));
            __builder.CloseElement();
        }

        __builder.AddMarkupContent(27,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">YTD</th>\n                        ");
        __builder.AddMarkupContent(28,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">YEP</th>\n                        ");
        __builder.AddMarkupContent(29,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">Q1</th>\n                        ");
        __builder.AddMarkupContent(30,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">Q2</th>\n                        ");
        __builder.AddMarkupContent(31,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">Q3</th>\n                        ");
        __builder.AddMarkupContent(32,
            "<th style=\"width:4%\" class=\"text-center\" data-fill-color=\"0092CDDC\" data-a-v=\"middle\">Q4</th>");
        // Closes the header row and then thead.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(33, "\n                ");
        __builder.OpenElement(34, "tbody");
        __builder.AddContent(35, ChildContent);
        __builder.CloseElement();
        
        // Closes the table and then the three wrapping divs, innermost first.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
