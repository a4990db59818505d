/*
 * Routable deferment page that titles the tab and renders the shared Helang gas template report
 * view, requiring the deferment read policy and holding no state.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "Deferment.Read")]
    [Route("/Deferment/HelangGasTemplateReportView")]
    public class HelangGasTemplateReportView : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Helang Gas Template Report Detail")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // Namespace-qualified because the shared component has this page's name, and the bare
            // name would point back at this class.
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails.HelangGasTemplateReportView>(4);
            builder.CloseComponent();
        }
    }
}
