/*
 * Shows the signed-in user's identity name and a link-style AntDesign button labelled "Log out".
 * Only AuthorizeView's Authorized content is given, so a user who is not signed in sees nothing
 * from this component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

/// <summary>
/// The signed-in user's name at the right of the top menu, with the sign-out button.
/// </summary>
public class LoginDisplay : ComponentBase
{
    [Inject] private NavigationManager Navigation { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => authorized =>
        {
            authorized.OpenElement(2, "div");
            authorized.AddAttribute(3, "class", "flex items-center gap-2 px-2");
            authorized.OpenElement(4, "span");
            authorized.AddAttribute(5, "class", "login-name");
            // Identity may be null, which leaves the name span empty.
            authorized.AddContent(6, context.User.Identity?.Name);
            authorized.CloseElement();
            authorized.OpenComponent<AntDesign.Button>(7);
            authorized.AddComponentParameter(8, "Type", "link");
            // NavigateToLogout sends the browser to the authentication/logout route with logout
            // state, so the sign-out itself is handled at that route.
            authorized.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigation.NavigateToLogout("authentication/logout")));
            authorized.AddAttribute(10, "ChildContent", (RenderFragment)(button => button.AddContent(11, "Log out")));
            authorized.CloseComponent();
            authorized.CloseElement();
        }));
        builder.CloseComponent();
    }
}
