/*
 * Serves /Operation/CombinedDailyReportRecipientList under the Administration.Read policy. It
 * shows a title above the RecipientDataGrid from the CombinedDailyReports namespace.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.CombinedDailyReports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Authorize(Policy = "Administration.Read")]
    [Route("/Operation/CombinedDailyReportRecipientList")]
    public class CombinedDailyReportRecipient : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Report Recipients")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            // The grid gets no parameters, so it decides for itself which recipients it lists.
            // This name resolves through the CombinedDailyReports using directive; the daily
            // production recipient page gets a different grid of the same name from its own
            // namespace.
            __builder.OpenComponent<RecipientDataGrid>(4);
            __builder.CloseComponent();
        }
    }
}
