/*
 * Renders a full-size div holding a canvas whose id is Id, then, once that canvas is in the page
 * after the first render, passes Id and Config to the JavaScript function setupChart. UpdateAsync
 * later sends new data under the same Id to updateChart, so it belongs after the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace Brinotro.Core.UI.Charts;

public class Chart<TChartConfig> : ComponentBase
{
#nullable disable
	
	[Inject]
	private IJSRuntime JSRuntime { get; set; }

	[Parameter]
	[EditorRequired]
	public string Id { get; set; }

	[Parameter]
	[EditorRequired]
	public TChartConfig Config { get; set; }

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Setup runs once only, so later re-renders never resend Config; changes after that go
		// through UpdateAsync.
		if (firstRender)
			await JSRuntime.InvokeVoidAsync("setupChart", Id, Config);
	}

	public ValueTask UpdateAsync<T>(ChartData<T> data)
		=> JSRuntime.InvokeVoidAsync("updateChart", Id, data);

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "style", "height: 100%; width:100%;");
		builder.OpenElement(2, "canvas");
		builder.AddAttribute(3, "id", Id);
		builder.CloseElement();
		builder.CloseElement();
	}
#nullable enable
}
