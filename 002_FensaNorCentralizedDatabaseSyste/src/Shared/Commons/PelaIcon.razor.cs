/*
 * Renders one img element whose source is an SVG under icons/ named by Type, with Style and Class
 * passed through unchanged as attributes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class PelaIcon : ComponentBase
{
    [Parameter]
    public string? Type { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
            __builder.OpenElement(0, "img");
            // For example, Type "arrow" gives "icons/arrow.svg"; string concatenation turns a null
            // Type into nothing between the prefix and the extension.
            __builder.AddAttribute(1, "src", "icons/" + Type + ".svg");
            __builder.AddAttribute(2, "style", Style);
            __builder.AddAttribute(3, "class", Class);
            __builder.CloseElement();
    }
}
