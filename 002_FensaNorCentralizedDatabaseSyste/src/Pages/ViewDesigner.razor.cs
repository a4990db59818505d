/*
 * Declares a page that requires an authenticated user, sets the browser title and hosts
 * ViewComponentDesigner inside a div, passing it no parameters.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize]
    [Route("/viewdesignearaqwdqwdqe12312312c12w1d")]
    public class ViewDesigner : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "View Designer")));
            builder.CloseComponent();

            // The wrapper div carries the px-3 class around the designer.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "px-3");
            builder.OpenComponent<ViewComponentDesigner>(5);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
