/*
 * Renders a filter bar of search, status and date controls whose values are held in a CommonFilter
 * built from the NavigationManager. On initialization it creates that filter, then loads every
 * PowerGenerator so the search box can suggest names. Whenever a control raises Change,
 * OnChangeAsync writes the filter into the URL query and raises the component's own Change event
 * with the same CommonFilter instance. Each control's ValueChanged callback writes into
 * CommonFilter, so the filter object holds the state and the event arguments go unused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PowerGenerationAndDistributions;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.PowerGenerationAndDistributionManagement;

#pragma warning disable 1591
public class PowerGenerationAndDistributionManagementFilterPanel : ComponentBase
{
    /// <summary>
    /// Null until the load finishes; Blazor renders once while OnInitializedAsync is awaiting and
    /// again when it completes, so the first render passes null suggestions.
    /// </summary>
    private IEnumerable<PowerGenerator> datas;

    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    /// <summary>
    /// Listeners of Change receive this same instance, not a copy, so later edits in the panel are
    /// visible through any reference they keep.
    /// </summary>
    public CommonFilter CommonFilter { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Must be assigned before the await, because the first render runs while the load is
        // pending and BuildRenderTree reads CommonFilter without a null check.
        CommonFilter = new CommonFilter(NavManager);
        using (var serviceScope = ServiceProvider.CreateScope())
        {
            IGenericService<PowerGenerator> service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<PowerGenerator, ICentralizedDatabaseSystemUnitOfWork>>();
            // Loads every generator with no filter and no cancellation, once per panel instance.
            datas = await service.Get().ToCollectionAsync(false, CancellationToken.None);
        }
    }

    /// <summary>
    /// Ignores its argument; the current search, status and date are read from CommonFilter, which
    /// the ValueChanged callbacks keep up to date.
    /// </summary>
    private Task OnChangeAsync(object value)
    {
        // Updates the URL query before notifying listeners, so the address reflects the filter by
        // the time a listener runs.
        CommonFilter.AppendQuery(NavManager);
        return Change.InvokeAsync(CommonFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals that Blazor uses to match frames across renders;
        // they must stay tied to their lines.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "row");

            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-md-6 col-lg-4 p-3");
            content.OpenElement(10, "div");
            content.AddAttribute(11, "style", "position: relative");
            content.OpenComponent<RadzenIcon>(12);
            content.AddComponentParameter(13, "Icon", "search");
            content.AddComponentParameter(14, "class", "search-icon");
            content.CloseComponent();
            content.OpenComponent<RadzenAutoComplete>(16);
            content.AddComponentParameter(17, "Style", "padding-left: 30px");
            content.AddComponentParameter(18, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            content.AddComponentParameter(19, "Placeholder", "Search Power Generators");
            content.AddComponentParameter(20, "TextProperty", "Name");
            // Raises a filter change on each Change of the search box, the same path that the
            // status and date controls take.
            content.AddComponentParameter(21, "Change", EventCallback.Factory.Create<object>(this, new Func<object, Task>(args => OnChangeAsync(args))));
            content.AddComponentParameter(22, "Class", "w-100");
            // Passed as the string "true" rather than a bool.
            content.AddComponentParameter(23, "AutoComplete", "true");
            content.AddComponentParameter(24, "Data", (IEnumerable)datas);
            content.AddComponentParameter(25, "Value", CommonFilter.Search);
            content.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { CommonFilter.Search = value; }));
            content.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(29, "div");
            content.AddAttribute(30, "class", "col-md-6 col-lg-4 p-3");
            content.OpenComponent<RadzenDropDown<string>>(31);
            content.AddComponentParameter(32, "Placeholder", "Status");
            // Clearing the selection goes through the same ValueChanged and Change callbacks as
            // picking a value.
            content.AddComponentParameter(33, "AllowClear", true);
            content.AddComponentParameter(34, "Class", "w-100");
            content.AddComponentParameter(35, "Data", (IEnumerable)StatusFilter.Statuses);
            content.AddComponentParameter(36, "Change", EventCallback.Factory.Create<object>(this, new Func<object, Task>(args => OnChangeAsync(args))));
            content.AddComponentParameter(37, "Value", CommonFilter.Status);
            content.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { CommonFilter.Status = value; }));
            content.AddComponentParameter(39, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Status));
            content.CloseComponent();
            content.CloseElement();

            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "col-md-6 col-lg-4 p-3");
            // Nullable so the date filter can be empty and cleared, unlike the dialog's
            // non-nullable date.
            content.OpenComponent<RadzenDatePicker<DateTime?>>(43);
            content.AddComponentParameter(44, "Placeholder", "Date");
            content.AddComponentParameter(45, "AllowClear", true);
            content.AddComponentParameter(46, "DateFormat", "d");
            content.AddComponentParameter(47, "Class", "w-100");
            // Typed DateTime? to match the picker, then forwarded to OnChangeAsync as an object
            // like the other controls.
            content.AddComponentParameter(48, "Change", EventCallback.Factory.Create<DateTime?>(this, new Func<DateTime?, Task>(args => OnChangeAsync(args))));
            content.AddComponentParameter(49, "Value", (object)CommonFilter.Date);
            content.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => { CommonFilter.Date = value; }));
            content.AddComponentParameter(51, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
            content.CloseComponent();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
