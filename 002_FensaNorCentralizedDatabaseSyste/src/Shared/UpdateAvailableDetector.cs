/*
 * After the first render it registers itself with the page script by passing a .NET object
 * reference and the callback name. When the script calls OnUpdateAvailable, the flag is set and a
 * re-render shows a bar with a reload button. The button reloads the current address from the
 * server.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

/// <summary>
/// Shows a bar with a reload button once the browser reports that a newer build of the client is
/// waiting (index.html's registerForUpdateAvailableNotification watches the service worker).
/// </summary>
public class UpdateAvailableDetector : ComponentBase
{
    [Inject] private IJSRuntime JSRuntime { get; set; } = default!;

    [Inject] private NavigationManager Navigation { get; set; } = default!;

    private bool newVersionAvailable;

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // JS interop runs only after rendering, and firstRender limits the registration to one
            // call per component instance.
            await JSRuntime.InvokeVoidAsync("registerForUpdateAvailableNotification", DotNetObjectReference.Create(this), nameof(OnUpdateAvailable));
        }
    }

    [JSInvokable(nameof(OnUpdateAvailable))]
    public Task OnUpdateAvailable()
    {
        newVersionAvailable = true;
        // The call arrives from JS, so the re-render is dispatched through InvokeAsync onto the
        // renderer's context.
        return InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing is rendered until the script has reported an update.
        if (!newVersionAvailable)
        {
            return;
        }
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "update-available");
        builder.AddContent(2, "A new version of the application is available. ");
        builder.OpenElement(3, "button");
        builder.AddAttribute(4, "class", "btn btn-primary btn-sm");
        // With forceLoad true the browser does a full page load rather than client-side routing,
        // so it fetches the newer build.
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateTo(Navigation.Uri, true)));
        builder.AddContent(6, "Reload");
        builder.CloseElement();
        builder.CloseElement();
    }
}
