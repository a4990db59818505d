/*
 * Shows a card with a localized title and a date range filter, and adds the event grid below it
 * only once the filter component exists. Component references are set only after a render, so the
 * first render draws the filter without the grid. OnAfterRender then sees the captured filter,
 * sets isDateRangeFilterReady and triggers a second render, which passes the filter instance to
 * CondensateMeteringEventDataGrid.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;

public partial class CondensateMeteringEventDataGridCard : ComponentBase
{
    private bool isDateRangeFilterReady;

    /// <summary>
    /// Null until the reference capture runs after the first render.
    /// </summary>
    private SingleDateRangeFilterComponent dateRangeFilter;

    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row h-100");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col p-1");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "card border border-base-300 bg-base-100");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "card-body");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "flex justify-between items-center");
        builder.OpenElement(11, "span");
        builder.AddAttribute(12, "class", "text-base font-semibold text-base-content");
        builder.AddContent(13, StringLocalizer["CondensateEscapeEvents"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(14, "\n                        ");
        builder.OpenComponent<SingleDateRangeFilterComponent>(15);
        builder.AddComponentParameter(16, "StartWithEmpty", true);
        builder.AddComponentParameter(17, "AllowClear", true);
        builder.AddComponentReferenceCapture(18, value => dateRangeFilter = (SingleDateRangeFilterComponent)value);
        builder.CloseComponent();
        builder.CloseElement();

        // Skipped on the first render, while dateRangeFilter is still null.
        if (isDateRangeFilterReady)
        {
            builder.OpenComponent<CondensateMeteringEventDataGrid>(19);
            builder.AddComponentParameter(20, "DateRangeFilter", dateRangeFilter);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        // The flag makes this run once; without it, every StateHasChanged would start another
        // render and call this again in an endless loop.
        if (dateRangeFilter != null && !isDateRangeFilterReady)
        {
            isDateRangeFilterReady = true;
            StateHasChanged();
        }
    }
}
