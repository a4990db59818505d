/*
 * Serves /Operation/condensateescape under the CondensateEscape.Read policy, which is separate
 * from the Administration.Read policy the template and recipient pages use. It sets the title and
 * stacks an event dashboard above an event data grid card inside one padded, vertically scrollable
 * container.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    [Route("/Operation/condensateescape")]
    [Authorize(Policy = "CondensateEscape.Read")]
    public class CondensateEscapeManagement : ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<PageTitle>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Condensate Escape Event")));
            __builder.CloseComponent();
            __builder.AddMarkupContent(3, "\n");
            // Both child components sit inside this div, so its margin, horizontal padding and
            // overflow-y-auto apply to them together and the pair scrolls as one block.
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "mt-2 px-5 overflow-y-auto");
            __builder.OpenComponent<CondensateMeteringEventDashboard>(6);
            __builder.CloseComponent();
            __builder.AddMarkupContent(7, "\n    ");
            __builder.OpenComponent<CondensateMeteringEventDataGridCard>(8);
            __builder.CloseComponent();
            __builder.CloseElement();
        }
    }
}
