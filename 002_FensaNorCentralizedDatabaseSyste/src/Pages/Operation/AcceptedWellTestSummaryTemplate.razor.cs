/*
 * Serves /Operation/AcceptedWellTestSummaryTemplate to users who meet the Administration.Read
 * policy. It sets the document title and then passes all template handling to the shared
 * ReportTemplate component, telling it only which workbook to use.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "Administration.Read")]
    [Route("/Operation/AcceptedWellTestSummaryTemplate")]
    public class AcceptedWellTestSummaryTemplate : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Accepted Well Test Summary Report Template")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<ReportTemplate>(4);
            // ReportTemplate gets nothing but this workbook name, so changing the string switches
            // which .xlsx file the page works with.
            __builder.AddComponentParameter(5, "TemplateFileName", "AcceptedWellTestSummaryTemplate.xlsx");
            __builder.CloseComponent();
        }
    }
}
