/*
 * Renders a filter panel for produced water treatment systems as a hand-built render tree: a
 * search autocomplete, a status drop-down and a date picker inside a Radzen card. On
 * initialization it creates a CommonFilter from the navigation manager and loads the
 * ProducedWaterTreatmentSystem records through a scoped generic service, which supply the
 * autocomplete suggestions. Each input writes its value into CommonFilter through its ValueChanged
 * callback. Its Change callback goes to OnChangeAsync, which passes the navigation manager to
 * CommonFilter.AppendQuery and then raises the Change parameter with that same CommonFilter
 * instance.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;

using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;

using Radzen;
using Radzen.Blazor;

using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ProducedWaterTreatmentSystemManagement
{
    public class ProducedWaterTreatmentSystemManagementFilterPanel : ComponentBase
    {
        /// <summary>
        /// Supplies the autocomplete suggestions. It stays null until the load in
        /// OnInitializedAsync completes, so a render that happens while that load is still awaited
        /// passes null as Data.
        /// </summary>
        private IEnumerable<ProducedWaterTreatmentSystem> datas;

        /// <summary>
        /// Invoked after each filter change with the shared CommonFilter instance itself rather
        /// than a copy.
        /// </summary>
        [Parameter]
        public EventCallback<CommonFilter> Change { get; set; }

        [Inject] private NavigationManager NavManager { get; set; }
        [Inject] private IServiceProvider ServiceProvider { get; set; }

        public CommonFilter CommonFilter { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Assigned before the first await, so any render that occurs while the data is loading
            // already has a filter to read and bind to.
            CommonFilter = new CommonFilter(NavManager);

            // The scope is disposed when the method returns, which is after the awaited load has
            // been materialized into a collection.
            using var serviceScope = ServiceProvider.CreateScope();
            datas = await serviceScope.ServiceProvider
                .GetRequiredService<IUnitGenericService<ProducedWaterTreatmentSystem, ICentralizedDatabaseSystemUnitOfWork>>()
                .Get().ToCollectionAsync();
        }

        /// <summary>
        /// The value argument is never read; the method works from whatever CommonFilter currently
        /// holds.
        /// </summary>
        private Task OnChangeAsync(object value)
        {
            CommonFilter.AppendQuery(NavManager);
            return Change.InvokeAsync(CommonFilter);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers here and in BuildFilters both start at 0 without clashing, because
            // BuildFilters runs as a separate RenderFragment with its own builder.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-3");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.OpenComponent<RadzenCard>(4);
            // Casting the method group to RenderFragment lets RadzenCard render the filter row as
            // its child content.
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFilters);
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
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "style", "position: relative");
            builder.OpenComponent<RadzenIcon>(6);
            builder.AddComponentParameter(7, "Icon", "search");
            builder.AddComponentParameter(8, "class", "search-icon align-items-center");
            builder.CloseComponent();
            builder.OpenComponent<RadzenAutoComplete>(9);
            builder.AddComponentParameter(10, "Style", "padding-left: 30px");
            // Makes suggestion matching ignore case, for example "pump" matches "Pump A".
            builder.AddComponentParameter(11, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(12, "Placeholder", "Search Produced Water Systems");
            // Each suggestion shows, and is matched on, the Name property of a
            // ProducedWaterTreatmentSystem.
            builder.AddComponentParameter(13, "TextProperty", "Name");
            builder.AddComponentParameter(14, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
            builder.AddComponentParameter(15, "Class", "w-100");
            builder.AddComponentParameter(16, "AutoComplete", "true");
            // Cast to the non-generic IEnumerable so the argument matches the component's Data
            // parameter type.
            builder.AddComponentParameter(17, "Data", (System.Collections.IEnumerable)datas);
            builder.AddComponentParameter(18, "Value", CommonFilter.Search);
            // Together with Value and ValueExpression, this callback forms the two-way binding
            // that @bind-Value would generate in markup.
            builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Search = value));
            builder.AddComponentParameter(20, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-md-6 col-lg-4 p-3");
            builder.OpenComponent<RadzenDropDown<string>>(23);
            builder.AddComponentParameter(24, "Placeholder", "Status");
            builder.AddComponentParameter(25, "AllowClear", true);
            builder.AddComponentParameter(26, "Class", "w-100");
            // The drop-down options come from StatusFilter.Statuses; AllowClear lets the user
            // reset the status to no value.
            builder.AddComponentParameter(27, "Data", (System.Collections.IEnumerable)StatusFilter.Statuses);
            builder.AddComponentParameter(28, "Change", EventCallback.Factory.Create<object>(this, OnChangeAsync));
            builder.AddComponentParameter(29, "Value", CommonFilter.Status);
            builder.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CommonFilter.Status = value));
            builder.AddComponentParameter(31, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Status));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "col-md-6 col-lg-4 p-3");
            builder.OpenComponent<RadzenDatePicker<DateTime?>>(34);
            builder.AddComponentParameter(35, "Placeholder", "Date");
            builder.AddComponentParameter(36, "AllowClear", true);
            // The "d" format shows the short date pattern of the current culture.
            builder.AddComponentParameter(37, "DateFormat", "d");
            builder.AddComponentParameter(38, "Class", "w-100");
            // The date picker raises Change with a DateTime?, so this lambda passes it on as
            // object in order to reuse OnChangeAsync.
            builder.AddComponentParameter(39, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
            builder.AddComponentParameter(40, "Value", (object)CommonFilter.Date);
            builder.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => CommonFilter.Date = value));
            builder.AddComponentParameter(42, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
            builder.CloseComponent();
            builder.CloseElement();

            // Closes the row opened at sequence 0, which wraps all three filter columns.
            builder.CloseElement();
        }
    }
}
