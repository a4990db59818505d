/*
 * Serves /Operation/DailyProductionOperationReportRecipientList under the Administration.Read
 * policy. It shows a title above the RecipientDataGrid from the DailyProductionOperationReports
 * namespace.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "Administration.Read")]
    [Route("/Operation/DailyProductionOperationReportRecipientList")]
    public class DailyProductionOperationReportRecipient : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Report Recipients")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            // Although the name matches the combined daily report page, the using directive above
            // resolves this to the daily production grid. It receives no parameters, so its
            // contents are chosen inside it.
            __builder.OpenComponent<RecipientDataGrid>(4);
            __builder.CloseComponent();
        }
    }
}
