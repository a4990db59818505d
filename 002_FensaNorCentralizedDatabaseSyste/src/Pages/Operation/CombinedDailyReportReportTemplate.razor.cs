/*
 * Serves /Operation/CombinedDailyReportReportTemplate to users who meet the Administration.Read
 * policy. It sets the title and hands template handling to the shared ReportTemplate component,
 * which works on the workbook named below.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "Administration.Read")]
    [Route("/Operation/CombinedDailyReportReportTemplate")]
    public class CombinedDailyReportReportTemplate : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Combined Daily Report Template")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<ReportTemplate>(4);
            // This is the only input ReportTemplate gets, so the workbook name alone ties this
            // page to the combined daily report template file.
            __builder.AddComponentParameter(5, "TemplateFileName", "CombinedDailyReportTemplate.xlsx");
            __builder.CloseComponent();
        }
    }
}
