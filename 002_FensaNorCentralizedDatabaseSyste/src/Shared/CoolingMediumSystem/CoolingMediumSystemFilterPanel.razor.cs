/*
 * Renders a filter panel with a search box, a status dropdown and a date picker, all bound to one
 * CommonFilter instance. On initialization the filter is constructed from the navigation manager,
 * and all daily cooling medium system records are loaded through a short-lived service scope to
 * feed the search box's suggestions. Each control writes its new value into CommonFilter through
 * ValueChanged, and its Change event then routes to OnChangeAsync. OnChangeAsync appends the
 * filter to the URL query and passes the same filter object to the parent through the Change
 * callback.
 */
using System.Collections;
using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CoolingMediumSystem;

public class CoolingMediumSystemFilterPanel : ComponentBase
{
    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; } = default!;

    [Inject]
    private IServiceProvider ServiceProvider { get; set; } = default!;

    public CommonFilter CommonFilter { get; set; } = default!;

    protected override async Task OnInitializedAsync()
    {
        this.CommonFilter = new CommonFilter(NavManager);
        // The scope is disposed when the method returns, so the query is fully materialized with
        // ToCollectionAsync before that happens and no lazy query outlives its unit of work.
        using var serviceScope = ServiceProvider.CreateScope();
        datas = await serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyCoolingMediumSystem, ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
    }

    /// <summary>
    /// Stays null until the awaited load in OnInitializedAsync completes, so the search box can be
    /// rendered with no Data at first.
    /// </summary>
    private IEnumerable<DailyCoolingMediumSystem> datas;

    /// <summary>
    /// The event argument is ignored; the handler relies on CommonFilter already holding the
    /// control's new value through its ValueChanged binding.
    /// </summary>
    private Task OnChangeAsync(object value)
    {
        // The query string is updated before the parent is notified, so a parent reacting to
        // Change sees the URL and the filter in agreement.
        CommonFilter.AppendQuery(NavManager);
        return Change.InvokeAsync(CommonFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are hard-coded and unique, including those inside the card lambda,
        // which continue from 6; Blazor's diffing depends on them staying fixed, so any new
        // element needs its own unused number.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenElement(6, "div");
            card.AddAttribute(7, "class", "row");

            card.OpenElement(8, "div");
            card.AddAttribute(9, "class", "col-md-6 col-lg-4 p-3");
            card.OpenElement(10, "div");
            card.AddAttribute(11, "style", "position: relative");
            card.OpenComponent<RadzenIcon>(12);
            card.AddComponentParameter(13, "Icon", "search");
            card.AddComponentParameter(14, "class", "search-icon align-items-center");
            card.CloseComponent();
            card.AddMarkupContent(15, "\n                        ");
            card.OpenComponent<RadzenAutoComplete>(16);
            card.AddComponentParameter(17, "Style", "padding-left: 30px");
            card.AddComponentParameter(18, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            card.AddComponentParameter(19, "Placeholder", "Search Cooling Medium System");
            // Suggestions show each record's CoolingMediumSystemName, matched without regard to
            // case, while the bound value stays a plain string in CommonFilter.Search.
            card.AddComponentParameter(20, "TextProperty", "CoolingMediumSystemName");
            card.AddComponentParameter(21, "Change", EventCallback.Factory.Create<object>(this, args => OnChangeAsync(args)));
            card.AddComponentParameter(22, "Class", "w-100");
            card.AddComponentParameter(23, "AutoComplete", "true");
            // Passes the loaded records, which may still be null before loading finishes.
            card.AddComponentParameter(24, "Data", (IEnumerable)datas);
            card.AddComponentParameter(25, "Value", CommonFilter.Search);
            card.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { CommonFilter.Search = value; }));
            // The Value, ValueChanged and ValueExpression trio is the expanded form of a two-way
            // @bind-Value on CommonFilter.Search.
            card.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
            card.CloseComponent();
            card.CloseElement();
            card.CloseElement();

            card.AddMarkupContent(28, "\n                ");
            card.OpenElement(29, "div");
            card.AddAttribute(30, "class", "col-md-6 col-lg-4 p-3");
            card.OpenComponent<RadzenDropDown<string>>(31);
            card.AddComponentParameter(32, "Placeholder", "Status");
            card.AddComponentParameter(33, "AllowClear", true);
            card.AddComponentParameter(34, "Class", "w-100");
            // Status options come from StatusFilter.Statuses; AllowClear lets the user reset
            // CommonFilter.Status to null, which also raises Change.
            card.AddComponentParameter(35, "Data", (IEnumerable)StatusFilter.Statuses);
            card.AddComponentParameter(36, "Change", EventCallback.Factory.Create<object>(this, args => OnChangeAsync(args)));
            card.AddComponentParameter(37, "Value", CommonFilter.Status);
            card.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { CommonFilter.Status = value; }));
            card.AddComponentParameter(39, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Status));
            card.CloseComponent();
            card.CloseElement();

            card.AddMarkupContent(40, "\n                ");
            card.OpenElement(41, "div");
            card.AddAttribute(42, "class", "col-md-6 col-lg-4 p-3");
            card.OpenComponent<RadzenDatePicker<DateTime?>>(43);
            card.AddComponentParameter(44, "Placeholder", "Date");
            card.AddComponentParameter(45, "AllowClear", true);
            // The standard "d" format renders a short date according to the current culture.
            card.AddComponentParameter(46, "DateFormat", "d");
            card.AddComponentParameter(47, "Class", "w-100");
            // The nullable date is boxed into object so the date picker shares OnChangeAsync with
            // the other two controls.
            card.AddComponentParameter(48, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
            card.AddComponentParameter(49, "Value", (object)CommonFilter.Date);
            card.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { CommonFilter.Date = value; }));
            card.AddComponentParameter(51, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
            card.CloseComponent();
            card.CloseElement();

            card.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
