/*
 * Renders a filter card with a vendor-name autocomplete and a nullable date picker, both bound to
 * a CommonFilter built from the NavigationManager. On initialization it loads every
 * DailyVendorActivity through a scoped generic service so the autocomplete can suggest vendor
 * names. Each control writes its new value into CommonFilter through ValueChanged. Its Change
 * handler then routes through OnChangeAsync, which updates the URL query and passes the same
 * filter object to the parent's Change callback.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Vendors;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Models;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.VendorActivities
{
    public class VendorActivitiesFilterPanel : ComponentBase
    {
        /// <summary>
        /// Null until the load in OnInitializedAsync finishes, so an earlier render hands the
        /// autocomplete null Data.
        /// </summary>
        private IEnumerable<DailyVendorActivity> datas;

        [Parameter]
        public EventCallback<CommonFilter> Change { get; set; }

        [Inject]
        private NavigationManager NavManager { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }
        public CommonFilter CommonFilter { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Created before the await so the render that can run while the data loads already has
            // a non-null filter to bind Search and Date against.
            CommonFilter = new CommonFilter(NavManager);

            // The service comes from a child scope that is disposed right after the await.
            // ToCollectionAsync therefore has to materialize the results inside the using block.
            using (var scope = ServiceProvider.CreateScope())
            {
                datas = await scope.ServiceProvider
                            .GetRequiredService<IUnitGenericService<DailyVendorActivity, ICentralizedDatabaseSystemUnitOfWork>>()
                            .Get().ToCollectionAsync();
            }
        }

        /// <summary>
        /// The value argument is not read. The filter's Search or Date has already been set through
        /// ValueChanged, so the URL and the parent both receive the filter's current state.
        /// </summary>
        private Task OnChangeAsync(object value)
        {
            CommonFilter.AppendQuery(NavManager);

            return Change.InvokeAsync(CommonFilter);
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so the renderer can diff frames between
        /// renders. The gaps (15, 28) are harmless, but each number must stay unique and constant.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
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
                card.AddComponentParameter(14, "class", "search-icon");
                card.CloseComponent();
                card.OpenComponent<RadzenAutoComplete>(16);
                card.AddComponentParameter(17, "Style", "padding-left: 30px");
                card.AddComponentParameter(18, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                card.AddComponentParameter(19, "Placeholder", "Search Vendor Name");
                // Suggestions show each activity's VendorName and are matched case-insensitively.
                // Duplicate vendor names across daily activities are not merged here.
                card.AddComponentParameter(20, "TextProperty", "VendorName");
                card.AddComponentParameter(21, "Change", EventCallback.Factory.Create<object>(this, args => OnChangeAsync(args)));
                card.AddComponentParameter(22, "Class", "w-100");
                card.AddComponentParameter(23, "AutoComplete", "true");
                // Cast because the Data parameter is a non-generic IEnumerable.
                card.AddComponentParameter(24, "Data", (System.Collections.IEnumerable)datas);
                card.AddComponentParameter(25, "Value", CommonFilter.Search);
                card.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { CommonFilter.Search = value; }));
                // The expression identifies the bound property for Blazor's value-binding and
                // validation machinery.
                card.AddComponentParameter(27, "ValueExpression", (Expression<Func<string>>)(() => CommonFilter.Search));
                card.CloseComponent();
                card.CloseElement();
                card.CloseElement();

                card.OpenElement(29, "div");
                card.AddAttribute(30, "class", "col-md-6 col-lg-4 p-3");
                card.OpenComponent<RadzenDatePicker<DateTime?>>(31);
                card.AddComponentParameter(32, "Placeholder", "Date");
                card.AddComponentParameter(33, "AllowClear", true);
                card.AddComponentParameter(34, "DateFormat", "d");
                card.AddComponentParameter(35, "Class", "w-100");
                // The date picker's Change shares OnChangeAsync with the autocomplete, so clearing
                // the date also updates the query and notifies the parent.
                card.AddComponentParameter(36, "Change", EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
                card.AddComponentParameter(37, "Value", (object)CommonFilter.Date);
                card.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, (DateTime? value) => { CommonFilter.Date = value; }));
                card.AddComponentParameter(39, "ValueExpression", (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
                card.CloseComponent();
                card.CloseElement();

                card.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
