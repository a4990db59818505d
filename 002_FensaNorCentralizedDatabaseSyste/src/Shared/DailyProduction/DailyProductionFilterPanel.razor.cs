/*
 * A Blazor component that renders a card holding one clearable date picker bound to a shared
 * CommonFilter, and notifies its parent whenever the date changes. The filter is built from the
 * NavigationManager at initialisation. Each change writes the filter back to the page address
 * through AppendQuery, then passes the same filter object to the Change callback.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FensaNor.CentralizedDatabaseSystem.Models;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction
{
    public class DailyProductionFilterPanel : ComponentBase
    {
        [Parameter]
        public EventCallback<CommonFilter> Change { get; set; }
        [Inject]
        NavigationManager NavManager { get; set; }
        public CommonFilter CommonFilter { get; set; }
        /// <summary>
        /// The filter must exist before BuildRenderTree dereferences CommonFilter.Date. The filter
        /// is created synchronously and a completed task is returned, so the first render already
        /// sees it.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            CommonFilter = new CommonFilter(NavManager);
            return Task.CompletedTask;
        }
        /// <summary>
        /// The picker's value argument is ignored. The filter's Date, set by ValueChanged, is what
        /// gets written to the query and handed to the parent.
        /// </summary>
        async Task OnChangeAsync(object value)
        {
            CommonFilter.AppendQuery(NavManager);
            await Change.InvokeAsync(CommonFilter);
        }

        /// <summary>
        /// The sequence numbers are fixed literals so Blazor's diffing can match frames between
        /// renders. The numbers inside the ChildContent fragment continue from the outer ones.
        /// </summary>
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
                cardBuilder.AddComponentParameter(13, "DateFormat", "d");
                cardBuilder.AddComponentParameter(14, "Class", "w-100");
                cardBuilder.AddComponentParameter(15, "Change",
                    EventCallback.Factory.Create<DateTime?>(this, args => OnChangeAsync(args)));
                cardBuilder.AddComponentParameter(16, "Value", CommonFilter.Date);
                // Together with ValueExpression, this wires two-way binding by hand, so clearing
                // the picker stores null in CommonFilter.Date.
                cardBuilder.AddComponentParameter(17, "ValueChanged",
                    EventCallback.Factory.Create<DateTime?>(this, value => { CommonFilter.Date = value; }));
                cardBuilder.AddComponentParameter(18, "ValueExpression",
                    (Expression<Func<DateTime?>>)(() => CommonFilter.Date));
                cardBuilder.CloseComponent();
                cardBuilder.CloseElement();
                cardBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
