/*
 * Renders one table row: the first cell shows RowName on a shaded background, and the caller's
 * ChildContent follows it inside the same row to supply the remaining cells.
 */
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

public class AvailabilityAndReliabilityTableRow : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }
    [Parameter]
    public string RowName { get; set; }
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "tr");
        __builder.OpenElement(1, "td");
        __builder.AddAttribute(2, "style", "background-color:#FCE4D6");
        __builder.AddContent(3, RowName);
        __builder.CloseElement();
        __builder.AddMarkupContent(4, "\n    ");
        // ChildContent is added before the final CloseElement, so its cells land inside the tr and
        // not after it.
        __builder.AddContent(5, ChildContent);
        __builder.CloseElement();
    }
}
