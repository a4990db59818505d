using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// A deferment detail page's content: a status filter (All, Open, Closed) over the grid, which
/// adds, edits and deletes the deferments through its dialog.
/// </summary>
public abstract class DefermentDetailManagement<TGrid> : ComponentBase where TGrid : IComponent
{
    private static readonly string[] statuses = { "All", "Open", "Closed" };
    private string status = "All";
    private TGrid grid;

    /// <summary>
    /// The page's heading, e.g. "Gas Deferment Detail".
    /// </summary>
    protected abstract string Title { get; }

    /// <summary>
    /// Sets the grid's status filter and reloads it from the first page.
    /// </summary>
    protected abstract Task FilterAsync(TGrid grid, string status);

    private Task ReloadAsync(string value)
    {
        status = value;
        return FilterAsync(grid, value);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");
        builder.OpenElement(2, "header");
        builder.AddAttribute(3, "class", "bg-base-100 min-h-[var(--content-header-height)] h-[var(--content-header-height)] leading-[var(--content-header-height)] border-b-1 border-base-300 rounded-b-lg");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "h-full px-1 md:px-4 flex flex-wrap items-center gap-x-1 justify-end md:justify-between");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "hidden md:block mr-auto text-base font-semibold text-base-content");
        builder.AddContent(8, Title);
        builder.CloseElement();
        builder.OpenComponent<RadzenDropDown<string>>(9);
        builder.AddComponentParameter(10, "Data", statuses);
        builder.AddComponentParameter(11, "Value", status);
        builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<string>(this, ReloadAsync));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "main");
        builder.AddAttribute(14, "class", "flex-1 overflow-hidden bg-base-100");
        builder.OpenComponent<TGrid>(15);
        builder.AddComponentReferenceCapture(16, value => grid = (TGrid)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
