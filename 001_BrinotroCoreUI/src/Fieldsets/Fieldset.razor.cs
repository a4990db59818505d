/*
 * Renders a fieldset whose legend holds three spans, for start, title and end, each wrapping a
 * slot, and then a content region that holds Body. Class is appended to the fixed
 * brinotro-fieldset class, and Style goes on the fieldset itself. The render tree is built by
 * hand, so every OpenElement needs its matching CloseElement, and each position keeps a constant
 * sequence number so the renderer can compare one render with the next.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brinotro.Core.UI.Fieldsets;

public class Fieldset : ComponentBase
{
    [Parameter]
    public RenderFragment? Body { get; set; }

    [Parameter]
    public string? Title { get; set; }

    [Parameter]
    public RenderFragment? HeaderStart { get; set; }

    [Parameter]
    public RenderFragment? HeaderEnd { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "fieldset");
        // When Class is null the concatenation gives "brinotro-fieldset " with a trailing space,
        // so the base class is always present.
        builder.AddAttribute(1, "class", "brinotro-fieldset " + Class);
        builder.AddAttribute(2, "style", Style);

        builder.OpenElement(3, "legend");
        builder.AddAttribute(4, "class", "brinotro-fieldset-legend");
        builder.AddAttribute(5, "style", "white-space:nowrap");
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "brinotro-fieldset-legend-text");

        builder.OpenElement(8, "span");
        builder.AddAttribute(9, "part", "start");
        builder.OpenElement(10, "slot");
        builder.AddAttribute(11, "name", "start");
        builder.AddContent(12, HeaderStart);
        builder.CloseElement();
        builder.CloseElement();
        // The whitespace text between the inline spans renders as a visible gap between the start,
        // title and end parts.
        builder.AddMarkupContent(13, "\n            ");

        builder.OpenElement(14, "span");
        builder.AddAttribute(15, "style", "vertical-align: super;");
        builder.AddAttribute(16, "part", "content");
        // Unlike the start and end slots, the title slot has no name attribute, and Title is added
        // to it as plain text.
        builder.OpenElement(17, "slot");
        builder.AddContent(18, Title);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(19, "\n            ");

        builder.OpenElement(20, "span");
        builder.AddAttribute(21, "part", "end");
        builder.OpenElement(22, "slot");
        builder.AddAttribute(23, "name", "end");
        builder.AddContent(24, HeaderEnd);
        builder.CloseElement();
        builder.CloseElement();

        // Closes the legend-text div and then the legend, returning to the fieldset level before
        // the content region opens.
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(25, "\n    ");

        builder.OpenElement(26, "div");
        builder.AddAttribute(27, "class", "brinotro-fieldset-content-wrapper");
        builder.AddAttribute(28, "role", "region");
        builder.AddAttribute(29, "id", "brinotro-fieldset-0-content");
        builder.AddAttribute(30, "aria-hidden", "false");
        builder.AddAttribute(31, "style");
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "brinotro-fieldset-content");
        // Body sits in the inner content div, while the outer wrapper carries the region role and
        // aria-hidden set to false.
        builder.AddContent(34, Body);
        builder.CloseElement();
        builder.CloseElement();

        // Closes the fieldset opened first, which balances the tree.
        builder.CloseElement();
    }
}
