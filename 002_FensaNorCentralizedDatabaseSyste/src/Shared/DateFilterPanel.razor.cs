/*
 * Renders a card with one clearable date picker bound to a CommonFilter, which is built from the
 * NavigationManager when the component initializes. The picker's ValueChanged binding stores the
 * chosen or cleared date in CommonFilter.Date. Its Change callback makes the filter append its
 * query through the NavigationManager and then raises this component's Change with the same filter
 * object. Because the filter is created in OnInitializedAsync, it exists before the first render
 * reads CommonFilter.Date.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

public class DateFilterPanel : ComponentBase
{
    /// <summary>
    /// Subscribers receive the panel's own CommonFilter reference, so any change they make to it
    /// affects the panel's state.
    /// </summary>
    [Parameter] public EventCallback<CommonFilter> Change { get; set; }

    [Inject] NavigationManager NavManager { get; set; }

    /// <summary>
    /// Marked non-null but assigned only in OnInitializedAsync, so it must not be read before
    /// initialization.
    /// </summary>
    public CommonFilter CommonFilter { get; set; } = null!;

    protected override Task OnInitializedAsync()
    {
        CommonFilter = new CommonFilter(NavManager);

        return Task.CompletedTask;
    }

    /// <summary>
    /// The picker's value argument is ignored, and the handler relies on CommonFilter.Date having
    /// been set through the ValueChanged binding.
    /// </summary>
    private async Task OnChangeAsync(object value)
    {
        // The query is updated first, so subscribers of Change see a navigation state that already
        // reflects the filter.
        CommonFilter.AppendQuery(NavManager);
        await Change.InvokeAsync(CommonFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenElement(6, "div");
            cardBuilder.AddAttribute(7, "class", "row");
            cardBuilder.OpenElement(8, "div");
            cardBuilder.AddAttribute(9, "class", "col-md-6 col-lg-4 p-3");
            cardBuilder.OpenComponent<RadzenDatePicker<DateTime?>>(10);
            cardBuilder.AddComponentParameter(11, "Placeholder", "Date");
            cardBuilder.AddComponentParameter(12, "AllowClear", true);
            // "d" is the .NET short date pattern of the current culture.
            cardBuilder.AddComponentParameter(13, "DateFormat", "d");
            cardBuilder.AddComponentParameter(14, "Class", "w-100");
            cardBuilder.AddComponentParameter(15, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
            cardBuilder.AddComponentParameter(16, "Value", CommonFilter.Date);
            cardBuilder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (Action<DateTime?>)(value =>
            {
                CommonFilter.Date = value;
            })));
            cardBuilder.AddComponentParameter(18, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
            cardBuilder.CloseComponent();
            cardBuilder.CloseElement();
            cardBuilder.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
