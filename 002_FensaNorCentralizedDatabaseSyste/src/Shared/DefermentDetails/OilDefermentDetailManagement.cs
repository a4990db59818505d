using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// The oil deferment detail page's content: a status filter (All, Open, Closed) over the
/// grid, which adds, edits and deletes the deferments through its dialog.
/// </summary>
public class OilDefermentDetailManagement : ComponentBase
{
    private static readonly string[] statuses = { "All", "Open", "Closed" };
    private string status = "All";
    private OilDefermentDetailGrid grid;

    private Task ReloadAsync(string value)
    {
        status = value;
        grid.OilDefermentDetailFilter = value;
        return grid.ReloadAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.AddMarkupContent(6, "<span class=\"hidden md:block mr-auto text-base font-semibold text-base-content\">Oil Deferment Detail</span>");
        builder.OpenComponent<RadzenDropDown<string>>(7);
        builder.AddComponentParameter(8, "Data", statuses);
        builder.AddComponentParameter(9, "Value", status);
        builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<string>(this, ReloadAsync));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(11, "main");
        builder.AddAttribute(12, "class", "flex-1 overflow-hidden bg-base-100");
        builder.OpenComponent<OilDefermentDetailGrid>(13);
        builder.AddComponentReferenceCapture(14, value => grid = (OilDefermentDetailGrid)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
