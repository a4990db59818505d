/*
 * Wraps its ChildContent in a bordered descriptions div, then a view div, a table and a tbody, so
 * the content it receives belongs inside a table body, such as rows.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brinotro.Core.UI.Descriptions;

public class DescriptionView : ComponentBase
{
#nullable disable
	[Parameter]
	public RenderFragment ChildContent { get; set; }
#nullable enable

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "brinotro-descriptions brinotro-descriptions-bordered");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "brinotro-descriptions-view");
		builder.OpenElement(4, "table");
		builder.OpenElement(5, "tbody");
		builder.AddContent(6, ChildContent);
		// These four calls close tbody, table, the view div and the outer div, the reverse of the
		// order they were opened in.
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
