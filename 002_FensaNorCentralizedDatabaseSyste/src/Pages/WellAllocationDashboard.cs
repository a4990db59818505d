/*
 * Routable page at /WellAllocation/Dashboard, limited to the WellAllocation.Read policy, that sets
 * the browser title and renders a ViewTab with the page key "WellAllocation".
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "WellAllocation.Read")]
[Route("/WellAllocation/Dashboard")]
public class WellAllocationDashboard : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Well Allocation Dashboard")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");
        builder.OpenComponent<ViewTab>(4);
        // The page key is the only input ViewTab receives here; a different key is what
        // distinguishes the other ViewTab pages.
        builder.AddComponentParameter(5, "Page", "WellAllocation");
        builder.CloseComponent();
    }
}
