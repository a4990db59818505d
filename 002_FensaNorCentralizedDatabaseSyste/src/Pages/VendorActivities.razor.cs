/*
 * Renders the vendor activities page as a filter panel feeding a data grid. A Change from the
 * panel makes OnChangeAsync reload the grid. Each LoadData request from the grid makes
 * LoadDataAsync first copy the panel's CommonFilter onto the grid, so the grid always queries with
 * the panel's current state. Both children are reached through fields filled by reference captures
 * while rendering.
 */
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.VendorActivities;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize]
    [Route("/VendorActivities")]
    public class VendorActivities : ComponentBase
    {
        /// <summary>
        /// Filled by the reference capture at sequence 19 and null before the grid has rendered;
        /// default! only quiets the nullable warning.
        /// </summary>
        private VendorActivitiesDataGrid dataGrid = default!;
        private VendorActivitiesFilterPanel filterPanel = default!;

        private async Task LoadDataAsync(LoadDataArgs args)
        {
            // Pulling the filter from the panel on every load keeps pager and refresh-button loads
            // in step with the panel, not only loads started by a filter change.
            dataGrid.CommonFilter = filterPanel.CommonFilter;
        }

        private async Task OnChangeAsync(CommonFilter commonFilter)
        {
            // The commonFilter argument is not forwarded here; the grid picks up the filter in
            // LoadDataAsync during the reload.
            await dataGrid.ReloadAsync();
        }

        /// <summary>
        /// Sequence numbers are constant literals so diffing lines up frames across renders, and
        /// they stay unique through the nested breadcrumb fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Vendor Activities")));
            builder.CloseComponent();

            builder.OpenComponent<RadzenBreadCrumb>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<RadzenBreadCrumbItem>(5);
                crumbs.AddComponentParameter(6, "Path", "/");
                crumbs.AddComponentParameter(7, "Text", "Home");
                crumbs.CloseComponent();

                crumbs.OpenComponent<RadzenBreadCrumbItem>(8);
                crumbs.AddComponentParameter(9, "Path", "/VendorActivities");
                crumbs.AddComponentParameter(10, "Text", "Vendor Activities");
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<VendorActivitiesFilterPanel>(11);
            builder.AddComponentParameter(12, "Change", EventCallback.Factory.Create<CommonFilter>(this, OnChangeAsync));
            builder.AddComponentReferenceCapture(13, component => filterPanel = (VendorActivitiesFilterPanel)component);
            builder.CloseComponent();

            builder.OpenComponent<VendorActivitiesDataGrid>(14);
            builder.AddComponentParameter(15, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddComponentParameter(16, "ShowRefreshButton", true);
            builder.AddComponentParameter(17, "PagerAlwaysVisible", true);
            builder.AddComponentParameter(18, "ShowDateColumn", true);
            builder.AddComponentReferenceCapture(19, component => dataGrid = (VendorActivitiesDataGrid)component);
            builder.CloseComponent();
        }
    }
}
