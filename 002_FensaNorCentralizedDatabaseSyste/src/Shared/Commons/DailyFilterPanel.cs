/*
 * Keeps a CommonFilter in step with the page address. The filter is read from the address when the
 * panel starts, written back to it on every change, and then handed to the Change callback.
 * Subclasses supply the placeholder and the TData property the suggestions show. All TData records
 * are loaded once, at start, to serve as the suggestion list. The search box and the date picker
 * are both bound two-way to the filter, so their Change handlers only persist and publish it.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

/// <summary>
/// Filter card of a daily record list, as LogisticFilterPanel: the search suggests the TextProperty of
/// the TData records; the search text and date are stored in the page address so the filter
/// survives reloads and shared links.
/// </summary>
public abstract class DailyFilterPanel<TData> : ComponentBase
    where TData : class
{
    /// <summary>
    /// Supplied by each subclass and shown in the empty search box.
    /// </summary>
    protected abstract string Placeholder { get; }

    /// <summary>
    /// Name of the TData property that the autocomplete lists and matches against.
    /// </summary>
    protected abstract string TextProperty { get; }

    [Parameter]
    public EventCallback<CommonFilter> Change { get; set; }

    [Inject]
    private NavigationManager NavManager { get; set; }
    [Inject]
    private IServiceProvider ServiceProvider { get; set; }

    /// <summary>
    /// Holds every TData record, loaded once and unfiltered. It is null during the first render, so
    /// the autocomplete starts without suggestions.
    /// </summary>
    private IEnumerable<TData> datas;

    /// <summary>
    /// Public so the owner can read the current filter. It is created from the address before the
    /// first render reads it.
    /// </summary>
    public CommonFilter CommonFilter { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // The filter is built before the await below, so the first render already has a filter to
        // bind to.
        CommonFilter = new CommonFilter(NavManager);
        // The scope is disposed when the method returns, after the records are already in memory.
        using var scope = ServiceProvider.CreateScope();

        datas = await scope.ServiceProvider.GetRequiredService<IUnitGenericService<TData, ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
    }

    /// <summary>
    /// The argument is not read. The bound ValueChanged handlers keep CommonFilter current, and
    /// this method works from that.
    /// </summary>
    private Task OnChangeAsync(object value)
    {
        // The address is updated before listeners run, so a reload or a copied link reproduces the
        // filter they act on.
        CommonFilter.AppendQuery(NavManager);

        return Change.InvokeAsync(CommonFilter);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-3");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<RadzenCard>(4);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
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
            content.AddComponentParameter(19, "Placeholder", Placeholder);
            content.AddComponentParameter(20, "TextProperty", TextProperty);
            content.AddComponentParameter(21, "Change", EventCallback.Factory.Create<object>(this, args => OnChangeAsync(args)));
            content.AddComponentParameter(22, "Class", "w-100");
            content.AddComponentParameter(23, "AutoComplete", "true");
            content.AddComponentParameter(24, "Data", datas);
            // Value, ValueChanged and ValueExpression together bind the search text two-way to
            // CommonFilter.Search.
            content.AddComponentParameter(25, "Value", CommonFilter.Search);
            content.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Search = value));
            content.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(29, "div");
            content.AddAttribute(30, "class", "col-md-6 col-lg-4 p-3");
            content.OpenComponent<RadzenDatePicker<DateTime?>>(31);
            content.AddComponentParameter(32, "Placeholder", "Date");
            content.AddComponentParameter(33, "AllowClear", true);
            // The d pattern is the current culture's short date format.
            content.AddComponentParameter(34, "DateFormat", "d");
            content.AddComponentParameter(35, "Class", "w-100");
            content.AddComponentParameter(36, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
            // A null date leaves the picker empty, and clearing the picker sets the filter's date
            // back to null.
            content.AddComponentParameter(37, "Value", (object)CommonFilter.Date);
            content.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => CommonFilter.Date = value));
            content.AddComponentParameter(39, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
