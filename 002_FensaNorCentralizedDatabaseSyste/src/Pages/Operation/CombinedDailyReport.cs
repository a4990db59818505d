/*
 * Route component behind CombinedDailyReport.Read that titles the tab and hosts
 * CombinedDailyReportDataGrid, which does all of the page's loading and actions itself.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.CombinedDailyReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    /// <summary>
    /// The top menu's "Combined Daily Report" link: the month's combined daily reports to approve,
    /// reject and e-mail.
    /// </summary>
    [Authorize(Policy = "CombinedDailyReport.Read")]
    [Route("/operation/combineddailyreport")]
    public class CombinedDailyReport : ComponentBase
    {
        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can diff each rebuild. The newline
        /// markup at 3 only separates the title from the grid, and the grid gets no parameters.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Combined Daily Report")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<CombinedDailyReportDataGrid>(4);
            __builder.CloseComponent();
        }
    }
}
