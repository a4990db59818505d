/*
 * Routable deferment page for the Helang oil template report, with the same shape as the gas
 * variant: a tab title, newline markup, then the shared component with no parameters.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "Deferment.Read")]
    [Route("/Deferment/HelangOilTemplateReportView")]
    public class HelangOilTemplateReportView : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Helang Oil Template Report Detail")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // Qualified with its namespace since the bare name would resolve to this page class
            // rather than to the shared view.
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails.HelangOilTemplateReportView>(4);
            builder.CloseComponent();
        }
    }
}
