/*
 * Routable page whose route and title differ from the component it hosts: it renders
 * GasDefermentDetailManagement under the "Gas Deferment Detail" title, behind the deferment read
 * policy.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "Deferment.Read")]
    [Route("/Deferment/GasDefermentDetail")]
    public class GasDefermentDetail : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Gas Deferment Detail")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // No namespace qualification is needed here because the hosted component's name does
            // not clash with this class.
            builder.OpenComponent<GasDefermentDetailManagement>(4);
            builder.CloseComponent();
        }
    }
}
