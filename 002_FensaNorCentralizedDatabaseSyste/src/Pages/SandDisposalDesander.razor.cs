/*
 * Builds the vendor activities page out of a filter panel placed above a data grid, so the filter
 * the panel holds decides what the grid loads. When the panel raises Change, OnChangeAsync asks
 * the grid to reload. Whenever the grid then requests data through LoadData, LoadDataAsync first
 * copies the panel's current CommonFilter onto the grid. Both child components are reached through
 * fields that reference captures fill in during rendering.
 */
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.SandDisposalDesander;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize]
    [Route("/SandDisposalDesander")]
    public class SandDisposalDesander : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture at sequence 19; default! only silences the nullable
        /// warning, so the field stays null until the grid has rendered.
        /// </summary>
        private SandDisposalDesanderDataGrid dataGrid = default!;
        private SandDisposalDesanderFilterPanel filterPanel = default!;

        private async Task LoadDataAsync(LoadDataArgs args)
        {
            // The filter is read from the panel at load time, so any load the grid starts, such as
            // one from its refresh button or pager, uses the panel's latest values.
            dataGrid.CommonFilter = filterPanel.CommonFilter;
        }

        private async Task OnChangeAsync(CommonFilter commonFilter)
        {
            // This only triggers the reload; the new filter reaches the grid through
            // LoadDataAsync, which reads it from the panel.
            await dataGrid.ReloadAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so the renderer's diff can match frames between
            // renders, and they stay unique within this builder, including inside the nested
            // fragments.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Sand Disposal From TPS (V-3000) via Desander")));
            builder.CloseComponent();

            builder.OpenComponent<RadzenBreadCrumb>(3);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<RadzenBreadCrumbItem>(5);
                crumbs.AddComponentParameter(6, "Path", "/");
                crumbs.AddComponentParameter(7, "Text", "Home");
                crumbs.CloseComponent();

                crumbs.OpenComponent<RadzenBreadCrumbItem>(8);
                crumbs.AddComponentParameter(9, "Path", "/SandDisposalDesander");
                crumbs.AddComponentParameter(10, "Text", "Sand Disposal From TPS (V-3000) via Desander");
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<SandDisposalDesanderFilterPanel>(11);
            builder.AddComponentParameter(12, "Change", EventCallback.Factory.Create<CommonFilter>(this, OnChangeAsync));
            builder.AddComponentReferenceCapture(13, component => filterPanel = (SandDisposalDesanderFilterPanel)component);
            builder.CloseComponent();

            builder.OpenComponent<SandDisposalDesanderDataGrid>(14);
            builder.AddComponentParameter(15, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddComponentParameter(16, "ShowRefreshButton", true);
            builder.AddComponentParameter(17, "PagerAlwaysVisible", true);
            builder.AddComponentParameter(18, "ShowDateColumn", true);
            builder.AddComponentReferenceCapture(19, component => dataGrid = (SandDisposalDesanderDataGrid)component);
            builder.CloseComponent();
        }
    }
}
