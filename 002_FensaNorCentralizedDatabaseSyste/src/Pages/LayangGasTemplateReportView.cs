/*
 * Routable page at /Deferment/LayangGasTemplateReportView, limited to the Deferment.Read policy,
 * that sets the browser title and renders the shared LayangGasTemplateReportView component with no
 * parameters.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DefermentDetails = FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "Deferment.Read")]
[Route("/Deferment/LayangGasTemplateReportView")]
public class LayangGasTemplateReportView : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Layang Gas Template Report Detail")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");
        // Without the alias prefix, this name would resolve to the page itself.
        builder.OpenComponent<DefermentDetails.LayangGasTemplateReportView>(4);
        builder.CloseComponent();
    }
}
