/*
 * Routable page for availability and reliability report management that sets the tab title and
 * hands everything else to the shared component of the same name, gated by the read policy.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "AvailabilityAndReliability.Read")]
    [Route("/AvailabilityAndReliability/AvailabilityAndReliabilityReportManagement")]
    public class AvailabilityAndReliabilityReportManagement : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Availability And Reliability")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            // Qualified with its namespace so the name points at the shared component rather than
            // at this page class.
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport.AvailabilityAndReliabilityReportManagement>(4);
            builder.CloseComponent();
        }
    }
}
