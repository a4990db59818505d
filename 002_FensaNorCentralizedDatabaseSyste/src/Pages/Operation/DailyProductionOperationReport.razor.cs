/*
 * Serves the daily production operation report under its own Read policy, with an optional date in
 * the URL. It sets the title and passes that date on to the data list view, which does the actual
 * work.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "DailyProductionOperationReport.Read")]
    [Route("/Operation/DailyProductionOperationReport/{ReportDate:datetime?}")]
    public class DailyProductionOperationReport : ComponentBase
    {
        [Parameter]
        public DateTime? ReportDate { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Daily Production Operation Report")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            __builder.OpenComponent<DailyProductionOperationReportDataListView>(4);
            // The list view expects a DateTimeOffset?. A null date stays null, and a date value is
            // converted using the local time zone offset, since a date parsed from the route
            // carries no offset of its own.
            __builder.AddComponentParameter(5, "ReportDate", (DateTimeOffset?)ReportDate);
            __builder.CloseComponent();
        }
    }
}
