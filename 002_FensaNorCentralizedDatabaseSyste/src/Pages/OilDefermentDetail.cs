/*
 * Routable page at /Deferment/OilDefermentDetail, limited to the Deferment.Read policy, that sets
 * the browser title and renders OilDefermentDetailManagement with no parameters.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "Deferment.Read")]
[Route("/Deferment/OilDefermentDetail")]
public class OilDefermentDetail : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Oil Deferment Detail")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");
        // A plain namespace import suffices here because the component name differs from this page
        // class's name.
        builder.OpenComponent<OilDefermentDetailManagement>(4);
        builder.CloseComponent();
    }
}
