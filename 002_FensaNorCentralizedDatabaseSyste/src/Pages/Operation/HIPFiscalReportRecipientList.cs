/*
 * Route component for the recipient list that uses the HIP Fiscal Report read policy, so any user
 * who can read those reports can also open this list.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    /// <summary>
    /// The top menu's "Notification Recipients" link of the HIP metering report.
    /// </summary>
    [Authorize(Policy = "HIPFiscalReport.Read")]
    [Route("/operation/HIPFiscalReportRecipientList")]
    public class HIPFiscalReportRecipientList : ComponentBase
    {
        /// <summary>
        /// Renders the tab title and then RecipientDataGrid without parameters, so everything below
        /// the title comes from that grid.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "HIP Fiscal Report Recipients")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<RecipientDataGrid>(4);
            __builder.CloseComponent();
        }
    }
}
