using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

/// <summary>
/// Sends a signed-out visitor to sign in; the address asked for is kept to return to afterwards.
/// </summary>
public class RedirectToLogin : ComponentBase
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    protected override void OnInitialized() => Navigation.NavigateToLogin("authentication/login");
}
