/*
 * Routable page that wraps the shared monthly facilities report component for availability and
 * reliability, behind the same read policy as the sibling pages; it only sets the tab title and
 * places that component.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "AvailabilityAndReliability.Read")]
    [Route("/AvailabilityAndReliability/AvailabilityAndReliabilityMonthlyFacilitiesReportView")]
    public class AvailabilityAndReliabilityMonthlyFacilitiesReportView : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer arguments are sequence numbers that Blazor uses to match output between
            // renders, so they must stay constant literals in source order, and new frames should
            // get new numbers rather than shifting these ones.
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Availability And Reliability Facilities Report")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n");
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport.AvailabilityAndReliabilityMonthlyFacilitiesReportView>(4);
            builder.CloseComponent();
        }
    }
}
