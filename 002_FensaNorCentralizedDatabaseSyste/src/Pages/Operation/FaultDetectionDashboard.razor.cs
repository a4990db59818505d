/*
 * Serves /Operation/densityandgascompositionfaultdetection under the FaultDetection.Read policy.
 * It sets the title and renders the shared fault detection dashboard, which carries all of the
 * page's content.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "FaultDetection.Read")]
    [Route("/Operation/densityandgascompositionfaultdetection")]
    public class FaultDetectionDashboard : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Density and Gas Composition Fault Detection")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            // The full namespace is required here because, inside this class, the bare name
            // FaultDetectionDashboard would refer to this page itself rather than to the shared
            // dashboard.
            __builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections.FaultDetectionDashboard>(4);
            __builder.CloseComponent();
        }
    }
}
