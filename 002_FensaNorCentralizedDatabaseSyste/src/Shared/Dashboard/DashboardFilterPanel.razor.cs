/*
 * Shows a card with one date picker and keeps a shared CommonFilter in step with it. On
 * initialization the filter is built from the NavigationManager and its date is set to today. The
 * picker is two-way bound to that date. When the picker reports a change, the filter is written to
 * the navigation query and then passed to the parent through the Change callback.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Dashboard;

public class DashboardFilterPanel : ComponentBase
{
    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }

    public CommonFilter CommonFilter { get; set; }

    protected override Task OnInitializedAsync()
    {
        CommonFilter = new(NavManager);
        // Sets the picker's starting value to today's date, with no time part.
        CommonFilter.Date = DateTime.Today;
        return Task.CompletedTask;
    }

    /// <summary>
    /// The value argument from the picker is not read; the method works only from CommonFilter.
    /// </summary>
    private async Task OnChangeAsync(object value)
    {
        // The filter is written to the navigation query before the parent's Change callback
        // receives it.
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
        // The card body is passed as a RenderFragment delegate, so the card renders it as its
        // child content.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row");
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-md-6 col-lg-4 p-3");
        builder.OpenComponent<RadzenDatePicker<DateTime?>>(10);
        builder.AddComponentParameter(11, "Placeholder", "Date");
        // With clearing turned off, the user cannot reset the date to null from the picker.
        builder.AddComponentParameter(12, "AllowClear", false);
        // "d" is the .NET short date pattern for the current culture.
        builder.AddComponentParameter(13, "DateFormat", "d");
        builder.AddComponentParameter(14, "Class", "w-100");
        builder.AddComponentParameter(15, "Change",
            EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
        builder.AddComponentParameter(16, "Value", (object)CommonFilter.Date);
        // ValueChanged and ValueExpression together bind Value both ways, the same pairing
        // @bind-Value produces in Razor markup.
        builder.AddComponentParameter(17, "ValueChanged",
            EventCallback.Factory.Create<DateTime?>(this, value => CommonFilter.Date = value));
        builder.AddComponentParameter(18, "ValueExpression",
            (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
