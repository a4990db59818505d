using System.Security.Claims;
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// A bUnit context holding the program's own services (Program.AddServices) pointed at the
/// in-process gateway. Only the browser's part of sign-in is replaced: the user and token come from
/// the gateway's sign-in, so the program's permission checks run for real.
/// </summary>
public abstract class ProgramContext : BunitContext
{
    protected readonly GatewayFixture Gateway;

    protected ProgramContext(GatewayFixture gateway, ClaimsPrincipal? user = null)
    {
        Gateway = gateway;
        JSInterop.Mode = JSRuntimeMode.Loose;
        // AntDesign reads element sizes from the browser after rendering; a blank answer stands for it.
        JSInterop.Setup<AntDesign.JsInterop.HtmlElement>(_ => true).SetResult(new AntDesign.JsInterop.HtmlElement());
        JSInterop.Setup<AntDesign.JsInterop.DomRect>(_ => true).SetResult(new AntDesign.JsInterop.DomRect());
        var configuration = new ConfigurationBuilder()
            .AddJsonFile("client.appsettings.json")
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Gateway:Url"] = gateway.Url, ["ContentUpdateNotificationService:Url"] = gateway.Url + "/hubs/contentupdate", ["PersonalMessageNotificationService:Url"] = gateway.Url + "/hubs/personalmessage" })
            .Build();
        Program.AddServices(Services, configuration);
        // bUnit puts a placeholder in front of the program's authorization service: put it back.
        Services.AddTransient<IAuthorizationService, DefaultAuthorizationService>();
        var principal = user ?? gateway.User;
        Services.AddScoped<AuthenticationStateProvider>(_ => new SignedInState(principal));
        Services.AddScoped<IAccessTokenProvider>(_ => new GatewayToken(principal.Identity?.IsAuthenticated == true ? gateway.Token : null));
    }

    private sealed class SignedInState(ClaimsPrincipal user) : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync() => Task.FromResult(new AuthenticationState(user));
    }

    private sealed class GatewayToken(string? token) : IAccessTokenProvider
    {
        public ValueTask<AccessTokenResult> RequestAccessToken() => RequestAccessToken(new AccessTokenRequestOptions());

        public ValueTask<AccessTokenResult> RequestAccessToken(AccessTokenRequestOptions options)
            => ValueTask.FromResult(token is null
                ? new AccessTokenResult(AccessTokenResultStatus.RequiresRedirect, null!, "authentication/login", null)
                : new AccessTokenResult(AccessTokenResultStatus.Success, new AccessToken { Value = token, Expires = DateTimeOffset.Now.AddHours(1) }, null, null));
    }
}
