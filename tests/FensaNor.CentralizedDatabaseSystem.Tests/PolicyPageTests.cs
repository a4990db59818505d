/*
 * Checks a page guarded by the administration read policy in three cases. The fixture's signed-in
 * user sees the page's content. A user whose role grants only operation read gets the
 * not-authorized view. A visitor with no authenticated identity ends up on the sign-in route. The
 * nested Context gives each test its own principal on top of ProgramContext. Its Open method
 * navigates before rendering, so the router starts on the guarded page.
 */
using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>A page behind the "Administration.Read" policy, opened through the router.</summary>
[Collection(nameof(GatewayCollection))]
public class PolicyPageTests(GatewayFixture gateway)
{
    private const string Page = "/Operation/AcceptedWellTestSummaryTemplate";

    [Fact]
    public void SeededUserOpensThePage()
    {
        // Each test builds and disposes its own context, because the signed-in principal is fixed
        // when the services are built.
        using var context = new Context(gateway, gateway.User);

        var app = context.Open();

        app.WaitForAssertion(() => Assert.Contains("Download Template", app.Find("main").TextContent));
    }

    [Fact]
    public void UserWithoutThePermissionSeesTheNotAuthorizedView()
    {
        // This role can read "Operation" only, which is not enough for the page's policy.
        var role = new Role { Name = "Operator", Permissions = [new Permission { Name = "Operation", HasReadPermissoin = true }] };
        gateway.Store.Add("User", role);
        gateway.Store.Add("User", new User { Name = "Operator", Email = "operator@example.com", Status = UserStatus.Active, RoleId = role.Id });
        // The preferred_username claim is what links this principal to the seeded user and its
        // role.
        using var context = new Context(gateway, new ClaimsPrincipal(new ClaimsIdentity([new Claim("name", "Operator"), new Claim("preferred_username", "operator@example.com")], "StandIn", "name", "role")));

        var app = context.Open();

        app.WaitForAssertion(() => Assert.Contains("you are not authorized to access this page", app.Find("main").TextContent));
        Assert.DoesNotContain("Download Template", app.Markup);
    }

    [Fact]
    public void SignedOutVisitorIsSentToSignIn()
    {
        // With no authenticated identity, ProgramContext hands no token to the token provider,
        // which then asks for a redirect to authentication/login.
        using var context = new Context(gateway, new ClaimsPrincipal(new ClaimsIdentity()));
        // The sign-in page itself runs in the browser (MSAL's script).
        context.ComponentFactories.AddStub<RemoteAuthenticatorView>();

        context.Open();

        var navigation = context.Services.GetRequiredService<NavigationManager>();
        // The redirect shows as the navigation manager's current address rather than as rendered
        // markup.
        Assert.StartsWith(navigation.BaseUri + "authentication/login", navigation.Uri);
    }

    private sealed class Context(GatewayFixture gateway, ClaimsPrincipal user) : ProgramContext(gateway, user)
    {
        public IRenderedComponent<App> Open()
        {
            Services.GetRequiredService<NavigationManager>().NavigateTo(Page);
            return Render<App>();
        }
    }
}
