using FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    /// <summary>
    /// The top menu's "HIP Fiscal Report" link: the month's HIP fiscal metering reports, each
    /// opened full-screen; a date segment (a card's "New Tab") opens that day's report.
    /// </summary>
    [Authorize(Policy = "HIPFiscalReport.Read")]
    [Route("/operation/hipfiscalreport/{ReportDate:datetime?}")]
    public class HIPFiscalReport : ComponentBase
    {
        [Parameter]
        public DateTime? ReportDate { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "HIP Fiscal Report")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<HIPFiscalReportListView>(4);
            __builder.AddComponentParameter(5, "ReportDate", (Microsoft.OData.Edm.Date?)ReportDate);
            __builder.CloseComponent();
        }
    }
}
