/*
 * Routable deferment page that titles the tab and renders the shared Beryl gas template report
 * view, requiring the deferment read policy.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "Deferment.Read")]
    [Route("/Deferment/BerylGasTemplateReportView")]
    public class BerylGasTemplateReportView : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            // The title text goes through the ChildContent fragment, so PageTitle writes it to the
            // document head instead of the page body.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Beryl Gas Template Report Detail")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails.BerylGasTemplateReportView>(4);
            builder.CloseComponent();
        }
    }
}
