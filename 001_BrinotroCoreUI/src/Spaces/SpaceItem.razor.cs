/*
 * Renders its ChildContent in a div with the brinotro-space classes and a right margin taken from
 * Width.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brinotro.Core.UI.Spaces;

public class SpaceItem : ComponentBase
{
#nullable disable
    [Parameter]
	public RenderFragment ChildContent { get; set; }
#nullable enable
	[Parameter]
	public string Width { get; set; } = "4px;";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		// Width is appended as given, so it must carry its own unit; the default "4px;" gives
		// "margin-right:4px;".
		builder.AddAttribute(1, "style", "margin-right:" + Width);
		builder.AddAttribute(2, "class", "brinotro-space brinotro-space-horizontal brinotro-space-align-center");
		builder.AddContent(3, ChildContent);
		builder.CloseElement();
	}
}
