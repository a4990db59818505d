/*
 * Renders a paged, sortable Radzen data grid for any class type, with one column per public
 * property of that type and an optional Refresh button. Whenever the grid needs rows it calls
 * LoadDataAsync. That method first raises the parent's LoadData callback, then opens a fresh
 * service scope and resolves the generic service for TItem. It runs a query built from the grid's
 * filter, skip, top and order-by arguments. The returned page fills items and its total row count
 * fills Count, which the next render hands back to the grid.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared
{
    using global::Microsoft.AspNetCore.Components;
    using global::Microsoft.AspNetCore.Components.Rendering;
    using global::Microsoft.AspNetCore.Components.Web;
    using FensaNor.CentralizedDatabaseSystem.Notifications;
    using Radzen;
    using System.Linq.Dynamic.Core;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System;
    using System.Data;
    using System.Reflection;
    using System.Collections.Generic;
    using Brinotro.Core.Domain.Extensions;
    using Brinotro.Core.Domain.Results;
    using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
    using Microsoft.Extensions.DependencyInjection;
    using Brinotro.Core.Domain.Services;
    using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
    using Models;
    using Radzen.Blazor;

    public class GenericDataGrid<TItem> : ComponentBase where TItem : class
    {
        public CommonFilter CommonFilter { get; set; }
        /// <summary>
        /// Total number of rows the query matches, not the size of the current page; it stays zero
        /// until the first load finishes.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Raised with no arguments before each query, so the parent learns of every load but does
        /// not receive the grid's LoadDataArgs.
        /// </summary>
        [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
        [Parameter] public bool ShowRefreshButton { get; set; } = false;
        [Parameter] public bool PagerAlwaysVisible { get; set; }
        [Parameter] public bool ShowDateColumn { get; set; } = false;
        [Inject] IServiceProvider ServiceProvider { get; set; }
        [Inject] BrinotroNotificationService BrinotroNotificationService { get; set; }
        
        /// <summary>
        /// Set by the reference capture when the grid renders, so it is null before the first
        /// render and ReloadAsync can only work after that.
        /// </summary>
        RadzenDataGrid<TItem> grid;
        IEnumerable<TItem> items;
        /// <summary>
        /// Passed to the grid as IsLoading so it shows its busy state while a query is running.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// Moves the grid to its first page and forces a reload, which makes the grid call
        /// LoadDataAsync again.
        /// </summary>
        public Task ReloadAsync()
        {
            return grid.FirstPage(true);
        }

        private async Task LoadDataAsync(LoadDataArgs args)
        {
            isLoading = true;

            // The parent's handler is awaited before the query is built, so anything it changes is
            // already in place when the query runs.
            await LoadData.InvokeAsync();

            // A new scope for each load gives every query its own scoped services; the scope is
            // disposed when the method returns, after the awaited query has finished.
            using var serviceScope = ServiceProvider.CreateScope();            
            // On the third page with ten rows per page, the grid passes Skip 20 and Top 10, so
            // rows 21 to 30 come back.
            var page = await GetGenericService(serviceScope).Get().AppendQuery(args.Filter, args.Skip, args.Top, args.OrderBy).ToCollectionAsync(true);

            // Count sets the pager's page total and summary, from every row the query matches.
            Count = (int)((CountedCollection<TItem>)page).TotalCount.GetValueOrDefault();

            // The new items and the cleared busy flag show up on the re-render that Blazor runs
            // after the event callback completes.
            items = page;
            isLoading = false;
        }

        private void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// Resolves from the per-load scope rather than the component's injected provider, so the
        /// service lives only as long as that scope; GetRequiredService throws if nothing is
        /// registered for TItem.
        /// </summary>
        private IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<RadzenButton>(4);
            // The button calls ReloadAsync and stays hidden unless the parent sets
            // ShowRefreshButton.
            builder.AddComponentParameter(5, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, ReloadAsync));
            builder.AddComponentParameter(6, "Text", "Refresh");
            builder.AddComponentParameter(7, "Icon", "refresh");
            builder.AddComponentParameter(8, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(9, "Style", "margin-bottom: 20px;");
            builder.AddComponentParameter(10, "Visible", ShowRefreshButton);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "   \n        ");

            builder.OpenComponent<RadzenDataGrid<TItem>>(12);
            builder.AddComponentParameter(13, "IsLoading", isLoading);
            builder.AddComponentParameter(14, "Count", Count);
            builder.AddComponentParameter(15, "Data", items);
            builder.AddComponentParameter(16, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddComponentParameter(17, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(18, "AllowSorting", true);
            // Column filtering is off, so this grid adds no column filters to args.Filter.
            builder.AddComponentParameter(19, "AllowFiltering", false);
            builder.AddComponentParameter(20, "AllowPaging", true);
            // Ten rows per page sets the Top value that each load asks for.
            builder.AddComponentParameter(21, "PageSize", 10);
            builder.AddComponentParameter(22, "PagerHorizontalAlign", HorizontalAlign.Center);
            builder.AddComponentParameter(23, "ColumnWidth", "40px");
            builder.AddComponentParameter(24, "AllowColumnResize", true);
            builder.AddComponentParameter(25, "ShowPagingSummary", true);
            builder.AddComponentParameter(26, "AllowMultiColumnSorting", true);
            builder.AddComponentParameter(27, "ShowMultiColumnSortingIndex", true);
            builder.AddComponentParameter(28, "PagerAlwaysVisible", PagerAlwaysVisible);
            builder.AddAttribute(29, "Columns", (RenderFragment)(columnsBuilder =>
            {
                // Adds one column per public property in reflection order, using the property name
                // as both the binding and the header. Reusing the same sequence numbers on each
                // pass of the loop is expected for content built in a loop.
                foreach (PropertyInfo property in typeof(TItem).GetProperties())
                {
                    columnsBuilder.OpenComponent<RadzenDataGridColumn<TItem>>(30);
                    columnsBuilder.AddComponentParameter(31, "Property", property.Name);
                    columnsBuilder.AddComponentParameter(32, "Title", property.Name);
                    columnsBuilder.CloseComponent();
                }
            }));
            // Keeps the rendered grid instance so that ReloadAsync can call it later.
            builder.AddComponentReferenceCapture(33, value => grid = (RadzenDataGrid<TItem>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
