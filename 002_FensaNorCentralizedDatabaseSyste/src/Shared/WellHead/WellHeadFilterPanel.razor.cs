/*
 * Blazor component that renders a filter bar of four Radzen inputs (a well name autocomplete,
 * status and mode dropdowns, and a date picker), each two-way bound to one shared CommonFilter. On
 * initialization it loads daily LWP and HIP well head parameter rows through scoped services, then
 * merges and deduplicates their names into the autocomplete suggestions. Every input's Change
 * event goes to OnChangeAsync, which hands the filter and the navigation manager to AppendQuery
 * and then raises the Change parameter. The markup is built by hand, with the card body supplied
 * as a render fragment.
 */
using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHead;

public class WellHeadFilterPanel : ComponentBase
{
    /// <summary>
    /// Autocomplete suggestions, one NameFilter per distinct well head name; this stays null until
    /// OnInitializedAsync assigns it.
    /// </summary>
    private IEnumerable<NameFilter> datas;

    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }

    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    /// <summary>
    /// Mutated in place by the ValueChanged lambdas, so each Change invocation passes the same
    /// instance with the latest selections.
    /// </summary>
    public CommonFilter CommonFilter { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Created before the first await so that BuildCardContent can read its properties during
        // any render that happens while the names are still loading.
        CommonFilter = new CommonFilter(NavManager);

        // With a using declaration, the scope is disposed only when the method ends, after both
        // awaits, so its services stay alive while the queries complete.
        using var serviceScope = ServiceProvider.CreateScope();
        // Both tasks are created before either is awaited, so the LWP and HIP loads are started
        // together rather than one after the other.
        var daily = serviceScope.ServiceProvider
                    .GetRequiredService<IUnitGenericService<DailyLWPWellHeadParameter, ICentralizedDatabaseSystemUnitOfWork>>()
                    .Get().ToCollectionAsync(false, default);
        var hip = serviceScope.ServiceProvider
                    .GetRequiredService<IUnitGenericService<DailyHIPWellHeadParameter, ICentralizedDatabaseSystemUnitOfWork>>()
                    .Get().ToCollectionAsync(false, default);

        // LWP names come first, then HIP names. For example, LWP A, B and HIP B, C give the
        // suggestions A, B, C, because Distinct keeps the first occurrence of each name.
        var names = (await daily).Select(x => x.LWPWellHeadName).ToList();
        names.AddRange((await hip).Select(x => x.HIPWellHeadName).ToList());
        datas = names.Distinct().Select(name => new NameFilter(name)).ToList();
    }

    /// <summary>
    /// Shared handler for all four inputs; it ignores its argument and works only from
    /// CommonFilter.
    /// </summary>
    private async Task OnChangeAsync(object value)
    {
        CommonFilter.AppendQuery(NavManager);
        await Change.InvokeAsync(CommonFilter);
    }

    /// <summary>
    /// The outer row and column wrap a RadzenCard whose ChildContent is BuildCardContent.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diffing can match each element and attribute
    /// across renders; computing them at runtime would break that matching.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "row");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-md-6 col-lg-3 p-3");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "style", "position: relative");
        builder.OpenComponent<RadzenIcon>(12);
        builder.AddAttribute(13, "Icon", "search");
        builder.AddAttribute(14, "class", "search-icon");
        builder.CloseComponent();
        // Suggestions show each NameFilter's Name property and match case-insensitively; Value,
        // ValueChanged and ValueExpression together bind the text to CommonFilter.Search.
        builder.OpenComponent<RadzenAutoComplete>(16);
        builder.AddAttribute(17, "Style", "padding-left: 30px");
        builder.AddAttribute(18, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(19, "Placeholder", "Search Wells Name");
        builder.AddAttribute(20, "TextProperty", "Name");
        builder.AddAttribute(21, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
        builder.AddAttribute(22, "Class", "w-100");
        builder.AddAttribute(23, "AutoComplete", "true");
        builder.AddAttribute(24, "Data", (System.Collections.IEnumerable)datas);
        builder.AddAttribute(25, "Value", CommonFilter.Search);
        builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Search = value));
        builder.AddAttribute(27, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "col-md-6 col-lg-3 p-3");
        // Options come from StatusFilter.Statuses; AllowClear lets the user empty the selection,
        // which then reaches Status through ValueChanged.
        builder.OpenComponent<RadzenDropDown<string>>(31);
        builder.AddAttribute(32, "Placeholder", "Status");
        builder.AddAttribute(33, "AllowClear", true);
        builder.AddAttribute(34, "Class", "w-100");
        builder.AddAttribute(35, "Data", (System.Collections.IEnumerable)StatusFilter.Statuses);
        builder.AddAttribute(36, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
        builder.AddAttribute(37, "Value", CommonFilter.Status);
        builder.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Status = value));
        builder.AddAttribute(39, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Status));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "col-md-6 col-lg-3 p-3");
        // Mirrors the status dropdown but draws its options from ModeFilter.Modes and binds to
        // CommonFilter.Mode.
        builder.OpenComponent<RadzenDropDown<string>>(43);
        builder.AddAttribute(44, "Placeholder", "Mode");
        builder.AddAttribute(45, "AllowClear", true);
        builder.AddAttribute(46, "Class", "w-100");
        builder.AddAttribute(47, "Data", (System.Collections.IEnumerable)ModeFilter.Modes);
        builder.AddAttribute(48, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
        builder.AddAttribute(49, "Value", CommonFilter.Mode);
        builder.AddAttribute(50, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Mode = value));
        builder.AddAttribute(51, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Mode));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "col-md-6 col-lg-3 p-3");
        builder.OpenComponent<RadzenDatePicker<DateTime?>>(55);
        builder.AddAttribute(56, "Placeholder", "Date");
        builder.AddAttribute(57, "AllowClear", true);
        builder.AddAttribute(58, "DateFormat", "d");
        builder.AddAttribute(59, "Class", "w-100");
        // Change is typed DateTime? here, so a lambda adapts it to the object-typed OnChangeAsync.
        builder.AddAttribute(60, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
        // The cast to object selects the general AddAttribute overload for the nullable date.
        builder.AddAttribute(61, "Value", (object)CommonFilter.Date);
        builder.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => CommonFilter.Date = value));
        builder.AddAttribute(63, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
        builder.CloseComponent();
        builder.CloseElement();

        // Closes the row opened at the start of this method.
        builder.CloseElement();
    }
}
