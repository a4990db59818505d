/*
 * Serves /Operation/DailyProductionOperationReportReportTemplate to users who meet the
 * Administration.Read policy. It sets the title and hands all template handling to the shared
 * ReportTemplate component, which works on the workbook named below.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "Administration.Read")]
    [Route("/Operation/DailyProductionOperationReportReportTemplate")]
    public class DailyProductionOperationReportReportTemplate : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Daily Production Operation Report Template")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<ReportTemplate>(4);
            // The file name here is shorter than the route and class names, so anyone searching
            // for the daily production template workbook must look for this exact name.
            __builder.AddComponentParameter(5, "TemplateFileName", "DPORTemplate.xlsx");
            __builder.CloseComponent();
        }
    }
}
