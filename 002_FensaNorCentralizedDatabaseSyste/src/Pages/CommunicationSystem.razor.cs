/*
 * Renders the authorized /CommunicationSystem page as a title, a breadcrumb trail, a date filter
 * panel and a data grid, all built by hand in BuildRenderTree. When the filter panel raises
 * Change, the page reloads the grid's inner DailyDataGrid. When the grid raises LoadData, the page
 * copies the panel's current CommonFilter onto that inner grid. Both handlers reach the children
 * through references captured during rendering, so they only work once the first render has run.
 */
using FensaNor.CentralizedDatabaseSystem.Shared;
using FensaNor.CentralizedDatabaseSystem.Shared.CommunicationSystem;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Microsoft.AspNetCore.Authorization.Authorize]
    [Route("/CommunicationSystem")]
    public class CommunicationSystem : ComponentBase
    {
        /// <summary>
        /// Used for both the browser title and the last breadcrumb, so the two always show the same
        /// text.
        /// </summary>
        private const string PageTitleText = "DCS, FGS, ASD & Communication System";

        private CommunicationSystemDataGrid dataGrid;
        private DateFilterPanel filterPanel;

        /// <summary>
        /// The LoadDataArgs are ignored; this handler only hands the panel's current filter to the
        /// grid before it loads.
        /// </summary>
        private async System.Threading.Tasks.Task LoadDataAsync(LoadDataArgs args)
        {
            dataGrid.DailyDataGrid.CommonFilter = filterPanel.CommonFilter;
        }

        private async System.Threading.Tasks.Task OnChangeAsync(FensaNor.CentralizedDatabaseSystem.Models.CommonFilter commonFilter)
        {
            // The new filter is not passed here; it reaches the grid through LoadDataAsync.
            await dataGrid.DailyDataGrid.ReloadAsync(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Blazor diffs by these sequence numbers, so each must stay unique and fixed in code
            // order when new content is added.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, PageTitleText)));
            builder.CloseComponent();

            builder.OpenComponent<RadzenBreadCrumb>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<RadzenBreadCrumbItem>(5);
                crumbs.AddAttribute(6, "Path", "/");
                crumbs.AddAttribute(7, "Text", "Home");
                crumbs.CloseComponent();

                crumbs.OpenComponent<RadzenBreadCrumbItem>(8);
                crumbs.AddAttribute(9, "Path", "/CommunicationSystem");
                crumbs.AddAttribute(10, "Text", PageTitleText);
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<DateFilterPanel>(11);
            builder.AddAttribute(12, "Change",
                EventCallback.Factory.Create<FensaNor.CentralizedDatabaseSystem.Models.CommonFilter>(this, filter => OnChangeAsync(filter)));
            // filterPanel stays null until this capture runs on the first render.
            builder.AddComponentReferenceCapture(13, component => filterPanel = (DateFilterPanel)component);
            builder.CloseComponent();

            builder.OpenComponent<CommunicationSystemDataGrid>(14);
            builder.AddAttribute(15, "LoadData",
                EventCallback.Factory.Create<LoadDataArgs>(this, loadArgs => LoadDataAsync(loadArgs)));
            builder.AddAttribute(16, "ShowRefreshButton", true);
            builder.AddAttribute(17, "PagerAlwaysVisible", true);
            builder.AddAttribute(18, "ShowDateColumn", true);
            // dataGrid is set here, after which both handlers can use it.
            builder.AddComponentReferenceCapture(19, component => dataGrid = (CommunicationSystemDataGrid)component);
            builder.CloseComponent();
        }
    }

}
