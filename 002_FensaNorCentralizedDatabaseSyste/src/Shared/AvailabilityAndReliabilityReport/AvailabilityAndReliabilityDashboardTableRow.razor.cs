/*
 * Renders one body row of the availability table: an optional title cell, a measure cell, then
 * whatever cells the caller passes as ChildContent, all inside the same tr.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;
public class AvailabilityAndReliabilityDashboardTableRow : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public string Title { get; set; }
    [Parameter]
    public string Measure { get; set; }
    [Parameter]
    public string RowSpan { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "tr");
        // When Title is null the title cell is left out, so a row sitting under an earlier row's
        // rowspan title cell stays one column shorter and its cells still line up.
        if (Title != null)
        {
            __builder.OpenElement(1, "td");
            __builder.AddAttribute(2, "rowspan", RowSpan);
            __builder.AddAttribute(3, "class", "text-center");
            __builder.AddAttribute(4, "style", "background-color:#FCE4D6");
            __builder.AddContent(5, Title);
            __builder.CloseElement();
        }
        __builder.OpenElement(6, "td");
        __builder.AddAttribute(7, "style", "background-color:#92CDDC");
        __builder.AddAttribute(8, "class", "text-center");
        __builder.AddContent(9, Measure);
        __builder.CloseElement();
        __builder.AddMarkupContent(10, "\n    ");
        // ChildContent goes straight into the tr after the measure cell, so it should render td
        // elements in the table's column order.
        __builder.AddContent(11, ChildContent);
        __builder.CloseElement();
    }
}
