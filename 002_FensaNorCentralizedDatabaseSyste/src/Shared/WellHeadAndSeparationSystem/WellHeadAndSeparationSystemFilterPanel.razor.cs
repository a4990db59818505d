/*
 * Renders a card containing a status dropdown and a date picker that edit a CommonFilter and
 * report each change to the parent. On initialization it builds the CommonFilter from the
 * NavigationManager. It then loads every DailyWellHeadAndSeparationSystem into datas, using a
 * service resolved from a fresh DI scope. When either input raises Change, OnChangeAsync writes
 * the filter into the URL query through AppendQuery and then invokes the Change callback with the
 * same CommonFilter instance.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Brinotro.Core.Domain.Services;
using Brinotro.Core.Domain.Extensions;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHeadAndSeparationSystem;

public class WellHeadAndSeparationSystemFilterPanel : ComponentBase
{
    private IEnumerable<DailyWellHeadAndSeparationSystem>? datas;
    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager? NavManager { get; set; }

    [Inject]
    private IServiceProvider? ServiceProvider { get; set; }

    /// <summary>
    /// This is assigned before the first await in OnInitializedAsync. It therefore already exists
    /// when Blazor renders while the data load is pending, which matters because BuildFilters
    /// dereferences it with !.
    /// </summary>
    public CommonFilter? CommonFilter { get; set; }

    protected override async Task OnInitializedAsync()
    {
        CommonFilter = new CommonFilter(NavManager!);
        // The scope is disposed right after the query, so the scoped service and its unit of work
        // live only for this load.
        using (var scope = ServiceProvider!.CreateScope())
        {
            var service = scope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyWellHeadAndSeparationSystem, ICentralizedDatabaseSystemUnitOfWork>>();
            datas = await service.Get().ToCollectionAsync<DailyWellHeadAndSeparationSystem>();
        }        
    }

    /// <summary>
    /// The value argument is ignored. The filter's current Status and Date, kept in sync by the
    /// ValueChanged bindings, are what get appended and sent.
    /// </summary>
    private Task OnChangeAsync(object value)
    {
        // The query string is updated before the parent is notified.
        CommonFilter!.AppendQuery(NavManager!);
        return Change.InvokeAsync(CommonFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFilters);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildFilters(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-md-6 col-lg-4 p-3");
        builder.OpenComponent<RadzenDropDown<string>>(4);
        builder.AddComponentParameter(5, "Placeholder", "Status");
        builder.AddComponentParameter(6, "AllowClear", true);
        builder.AddComponentParameter(7, "Class", "w-100");
        builder.AddComponentParameter(8, "Data", StatusFilter.Statuses);
        builder.AddComponentParameter(9, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
        // Status is bound two-way: ValueChanged stores the selection in CommonFilter, while the
        // separate Change callback triggers notification.
        builder.AddComponentParameter(10, "Value", CommonFilter!.Status);
        builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter!.Status = value));
        builder.AddComponentParameter(12, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter!.Status));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-6 col-lg-4 p-3");
        builder.OpenComponent<RadzenDatePicker<DateTime?>>(15);
        builder.AddComponentParameter(16, "Placeholder", "Date");
        builder.AddComponentParameter(17, "AllowClear", true);
        builder.AddComponentParameter(18, "DateFormat", "d");
        builder.AddComponentParameter(19, "Class", "w-100");
        // The null-forgiving operator only silences the compiler, so a cleared date still reaches
        // OnChangeAsync as null.
        builder.AddComponentParameter(20, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args!)));
        builder.AddComponentParameter(21, "Value", (object?)CommonFilter!.Date);
        builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => CommonFilter!.Date = value));
        builder.AddComponentParameter(23, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter!.Date));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
