/*
 * Builds the application's root render tree by hand: an authentication-state cascade wrapping a
 * router that resolves pages from this assembly, followed by an AntContainer. Matched routes
 * render through an authorizing route view with MainLayout. While authorization is pending, that
 * view shows a login-progress panel. It redirects users who are not signed in to login, shows a
 * forbidden panel to signed-in users who lack access, and moves focus to the first h1 after
 * navigation. Unknown routes get a "Not found" title and a not-found panel inside MainLayout, and
 * every status panel comes from the same AddResultView helper.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Shared;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem;

public class App : ComponentBase
{
    /// <summary>
    /// CSS classes that centre a status panel's content in a flex row with a gap, shared by every
    /// panel AddResultView builds.
    /// </summary>
    private const string ResultViewClass = "result-view d-flex align-items-center justify-content-center gap-3";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingAuthenticationState>(0);
        // Everything inside this child content receives the cascaded authentication state, which
        // the NotAuthorized branch reads as its context.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(routerBuilder =>
        {
            routerBuilder.OpenComponent<Router>(2);
            routerBuilder.AddComponentParameter(3, "AppAssembly", typeof(App).Assembly);
            routerBuilder.AddAttribute(4, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
            {
                foundBuilder.OpenComponent<AuthorizeRouteView>(5);
                foundBuilder.AddComponentParameter(6, "RouteData", routeData);
                foundBuilder.AddComponentParameter(7, "DefaultLayout", typeof(MainLayout));
                // The login panel gets a spinner as child content, and the spinner uses sequence
                // 16 because AddResultView starting at 9 takes 9 through 15.
                foundBuilder.AddAttribute(8, "Authorizing", (RenderFragment)(authorizingBuilder =>
                    AddResultView(authorizingBuilder, 9, ImageFile.CompleteLogin, "Logging in...",
                        spinnerBuilder => spinnerBuilder.AddMarkupContent(16, "<span class=\"loading loading-lg loading-spinner text-primary\"></span>"))));
                foundBuilder.AddAttribute(17, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
                {
                    // A missing identity counts as not signed in, so only such users are sent to
                    // login, while signed-in users who fail authorization fall through to the
                    // forbidden panel.
                    if (context.User.Identity?.IsAuthenticated != true)
                    {
                        notAuthorizedBuilder.OpenComponent<RedirectToLogin>(18);
                        notAuthorizedBuilder.CloseComponent();
                        return;
                    }

                    AddResultView(notAuthorizedBuilder, 19, ImageFile.ErrorForbidden,
                        "Sorry, you are not authorized to access this page. Please contact administrator and try again.", null);
                }));
                foundBuilder.CloseComponent();
                foundBuilder.AddMarkupContent(25, "\n            ");
                foundBuilder.OpenComponent<FocusOnNavigate>(26);
                foundBuilder.AddComponentParameter(27, "RouteData", routeData);
                // After each navigation, focus moves to the first element matching the "h1"
                // selector.
                foundBuilder.AddComponentParameter(28, "Selector", "h1");
                foundBuilder.CloseComponent();
            }));
            // Rendered when no component in the assembly matches the requested route.
            routerBuilder.AddAttribute(29, "NotFound", (RenderFragment)(notFoundBuilder =>
            {
                notFoundBuilder.OpenComponent<PageTitle>(30);
                notFoundBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(32, "Not found")));
                notFoundBuilder.CloseComponent();
                notFoundBuilder.AddMarkupContent(33, "\n            ");
                // The not-found panel is wrapped in MainLayout explicitly, because there is no
                // route view here to apply the default layout.
                notFoundBuilder.OpenComponent<LayoutView>(34);
                notFoundBuilder.AddComponentParameter(35, "Layout", typeof(MainLayout));
                notFoundBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(layoutBuilder =>
                    AddResultView(layoutBuilder, 37, ImageFile.ErrorNotFound, "Sorry, the page you visited does not exist.", null)));
                notFoundBuilder.CloseComponent();
            }));
            routerBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(43, "\n");
        // This is a sibling of the authentication cascade rather than a child, so it renders on
        // every page, outside the router.
        builder.OpenComponent<AntContainer>(44);
        builder.CloseComponent();
    }

    /// <summary>
    /// Emits a centred div holding a 300px-tall GenericDescription with the given image and text.
    /// It consumes sequence numbers sequence through sequence+6, so callers must keep that range
    /// free; starting at 37, for example, it uses 37 to 43.
    /// </summary>
    private static void AddResultView(RenderTreeBuilder builder, int sequence, ImageFile imageFile, string description, RenderFragment? childContent)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", ResultViewClass);
        builder.OpenComponent<GenericDescription>(sequence + 2);
        builder.AddComponentParameter(sequence + 3, "Height", "300px");
        builder.AddComponentParameter(sequence + 4, "ImageFile", imageFile);
        builder.AddComponentParameter(sequence + 5, "Description", description);
        // ChildContent is set only when extra content is given, so panels without it leave the
        // parameter unset.
        if (childContent != null)
        {
            builder.AddAttribute(sequence + 6, "ChildContent", childContent);
        }
        builder.CloseComponent();
        builder.CloseElement();
    }
}
