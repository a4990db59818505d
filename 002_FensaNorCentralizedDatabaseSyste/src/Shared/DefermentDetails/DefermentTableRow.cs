/*
 * Renders one table row whose first two cells show the Title and Unit parameters on fixed
 * background colors, followed directly by the caller's ChildContent, which supplies the remaining
 * cells of that row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class DefermentTableRow : ComponentBase
{
    [Parameter]
    public RenderFragment ChildContent { get; set; }

    [Parameter]
    public string Title { get; set; }

    [Parameter]
    public string Unit { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "tr");
        __builder.OpenElement(1, "td");
        // Each colored cell repeats its CSS background as a data-fill-color value, which is the
        // same hex color prefixed with 00.
        __builder.AddAttribute(2, "style", "background-color:#FCE4D6");
        __builder.AddAttribute(3, "data-fill-color", "00FCE4D6");
        __builder.AddAttribute(4, "data-a-wrap", "true");
        __builder.AddContent(5, Title);
        __builder.CloseElement();
        __builder.AddMarkupContent(6, "\n    ");
        __builder.OpenElement(7, "td");
        __builder.AddAttribute(8, "style", "background-color:#92CDDC");
        __builder.AddAttribute(9, "class", "text-center");
        __builder.AddAttribute(10, "data-fill-color", "0092CDDC");
        __builder.AddContent(11, Unit);
        __builder.CloseElement();
        __builder.AddMarkupContent(12, "\n    ");
        // ChildContent is placed inside the tr itself rather than inside a td, so it should render
        // td elements of its own.
        __builder.AddContent(13, ChildContent);
        __builder.CloseElement();
    }
}
