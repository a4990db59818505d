/*
 * Routable well-test validation page that renders the shared management component, keeps a
 * reference to it, and disposes that component when the page itself is disposed. The reference is
 * filled by Blazor's reference capture during rendering, so it holds the instance only after the
 * first render; a flag guards disposal so repeated calls release the child once.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Wells;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize(Policy = "WellAllocation.Read")]
    [Route("/wellallocation/welltestvalidation")]
    public class WellTestValidation : ComponentBase, IDisposable
    {
        WellTestValidationManagement management { get; set; } = default!;
        private bool isDisposed;
        void IDisposable.Dispose()
        {
            if (!isDisposed)
            {
                management.Dispose();
                isDisposed = true;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Well Test Validation")));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");
            builder.OpenComponent<WellTestValidationManagement>(4);
            // Runs when the child instance is created and stores it in the property that Dispose
            // later releases.
            builder.AddComponentReferenceCapture(5, reference => management = (WellTestValidationManagement)reference);
            builder.CloseComponent();
        }
    }
}
