/*
 * Renders the whole app to check its shell: the top menu and log-out entry a signed-in user sees,
 * and the router's not-found view for an address no page claims.
 */
using Bunit;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class ShellTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public void SignedInUserSeesTheTopMenu()
    {
        var app = Render<App>();

        // The sub-menus stand behind the permission policies, which the gateway's seeded role grants.
        app.WaitForAssertion(() => Assert.Contains("Well Allocation", app.Find("header .navbar .top-menu").TextContent));
        Assert.Contains("Log out", app.Find(".navbar-end").TextContent);
    }

    [Fact]
    public void UnknownAddressShowsTheNotFoundView()
    {
        // Set before rendering so the router starts at this address.
        Services.GetRequiredService<NavigationManager>().NavigateTo("/no/such/page");

        var app = Render<App>();

        app.WaitForAssertion(() => Assert.Contains("Sorry, the page you visited does not exist.", app.Find("main").TextContent));
    }
}
