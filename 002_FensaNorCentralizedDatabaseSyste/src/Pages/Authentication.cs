using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace FensaNor.CentralizedDatabaseSystem.Pages;

/// <summary>
/// The sign-in and sign-out addresses that RedirectToLogin and LoginDisplay go to.
/// </summary>
[Route("authentication/{action}")]
public class Authentication : ComponentBase
{
    [Parameter] public string? Action { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RemoteAuthenticatorView>(0);
        builder.AddComponentParameter(1, "Action", Action);
        builder.CloseComponent();
    }
}
