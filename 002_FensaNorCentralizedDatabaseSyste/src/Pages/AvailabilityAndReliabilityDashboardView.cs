/*
 * Routable page that shows the shared availability and reliability dashboard beneath a browser tab
 * title, for users who satisfy the read policy named on the class. It keeps no state and takes no
 * parameters.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "AvailabilityAndReliability.Read")]
    [Route("/AvailabilityAndReliability/AvailabilityAndReliabilityDashboardView")]
    public class AvailabilityAndReliabilityDashboardView : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Availability And Reliability Facilities Dashboard")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // The full namespace is required because inside this class the bare name resolves to
            // the page itself, which would then render itself without end.
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport.AvailabilityAndReliabilityDashboardView>(4);
            builder.CloseComponent();
        }
    }
}
