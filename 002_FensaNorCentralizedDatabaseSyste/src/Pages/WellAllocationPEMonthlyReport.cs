/*
 * Routable page at /WellAllocation/PEMonthlyReport, limited to the WellAllocation.Read policy,
 * that sets the browser title and renders PEMonthlyReportDataListView.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.PEMonthlyReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

[Authorize(Policy = "WellAllocation.Read")]
[Route("/WellAllocation/PEMonthlyReport")]
public class WellAllocationPEMonthlyReport : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "PE Monthly Report")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n");
        // The list view is rendered without parameters, so any data it shows is obtained by the
        // component itself.
        builder.OpenComponent<PEMonthlyReportDataListView>(4);
        builder.CloseComponent();
    }
}
