/*
 * Renders an authorized page at /LWPActivity with a title, a two-item breadcrumb, a date filter
 * panel and an activity data grid. The page keeps references to both child components and connects
 * them. A Change event from the panel makes the grid reload. The grid's LoadData callback copies
 * the panel's CommonFilter onto the grid, so the filter travels from panel to grid through this
 * page.
 */
using System.Threading.Tasks;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.LWPActivity;
using FensaNor.CentralizedDatabaseSystem.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize]
[Route("/LWPActivity")]
public class LWPActivity : ComponentBase
{
    /// <summary>
    /// Set only by the reference capture in BuildRenderTree, so both handlers below depend on the
    /// page having rendered before they run.
    /// </summary>
    private LWPActivityDataGrid dataGrid = default!;
    private DateFilterPanel filterPanel = default!;

    /// <summary>
    /// Passed to the grid as its LoadData callback; it copies the panel's current CommonFilter onto
    /// the grid so that the grid's load uses the latest filter values.
    /// </summary>
    private async Task LoadDataAsync(LoadDataArgs args)
    {
        dataGrid.CommonFilter = filterPanel.CommonFilter;
    }

    /// <summary>
    /// Runs when the panel raises Change, and reloads the grid so its rows match the new filter.
    /// </summary>
    private async Task OnChangeAsync(CommonFilter commonFilter)
    {
        await dataGrid.ReloadAsync();
    }

    /// <summary>
    /// Each call site keeps a fixed sequence number so Blazor's diffing can match frames across
    /// renders. Keep these numbers constant and in source order when adding or moving elements.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.AddContent(2, "Layang Wellhead Platform Activities");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n");

        builder.OpenComponent<RadzenBreadCrumb>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(crumbBuilder =>
        {
            crumbBuilder.OpenComponent<RadzenBreadCrumbItem>(6);
            crumbBuilder.AddComponentParameter(7, "Path", "/");
            crumbBuilder.AddComponentParameter(8, "Text", "Home");
            crumbBuilder.CloseComponent();
            crumbBuilder.AddMarkupContent(9, "\n        ");
            crumbBuilder.OpenComponent<RadzenBreadCrumbItem>(10);
            crumbBuilder.AddComponentParameter(11, "Path", "/LWPActivity");
            crumbBuilder.AddComponentParameter(12, "Text", "Layang Wellhead Platform Activities");
            crumbBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\n\n");

        builder.OpenComponent<DateFilterPanel>(14);
        builder.AddComponentParameter(15, "Change", EventCallback.Factory.Create<CommonFilter>(this, OnChangeAsync));
        // Blazor assigns the created panel instance to filterPanel, which LoadDataAsync later
        // reads.
        builder.AddComponentReferenceCapture(16, value => filterPanel = (DateFilterPanel)value);
        builder.CloseComponent();
        builder.AddMarkupContent(17, "\n");

        builder.OpenComponent<LWPActivityDataGrid>(18);
        builder.AddComponentParameter(19, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
        builder.AddComponentParameter(20, "ShowRefreshButton", true);
        builder.AddComponentParameter(21, "PagerAlwaysVisible", true);
        builder.AddComponentParameter(22, "ShowDateColumn", true);
        builder.AddComponentReferenceCapture(23, value => dataGrid = (LWPActivityDataGrid)value);
        builder.CloseComponent();
    }
}
