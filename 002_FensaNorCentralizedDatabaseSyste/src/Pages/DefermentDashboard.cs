/*
 * Routable deferment dashboard that, unlike its sibling pages, reuses the generic ViewTab
 * component and configures it through parameters instead of rendering a dedicated component.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "Deferment.Read")]
    [Route("/Deferment/Dashboard")]
    public class DefermentDashboard : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Deferment Dashboard")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            builder.OpenComponent<ViewTab>(4);
            // Passes the fixed page key "Deferment" to ViewTab and turns its column filter off;
            // both are plain constants set on every render.
            builder.AddComponentParameter(5, "Page", "Deferment");
            builder.AddComponentParameter(6, "ShowColumnFilter", false);
            builder.CloseComponent();
        }
    }
}
