using System.Net.Http.Json;
using System.Security.Claims;
using System.Text.Json;
using Gateway;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// The stand-in gateway, started once in-process on 127.0.0.1, and the stand-in user it signs in.
/// </summary>
public sealed class GatewayFixture : IAsyncLifetime
{
    private WebApplication app = default!;

    public string Url { get; private set; } = default!;

    public ODataStore Store => app.Services.GetRequiredService<ODataStore>();

    public string Token { get; private set; } = default!;

    public ClaimsPrincipal User { get; private set; } = default!;

    public async Task InitializeAsync()
    {
        app = GatewayApp.Create(["--urls", "http://127.0.0.1:0"]);
        await app.StartAsync();
        Url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();

        using var http = new HttpClient { BaseAddress = new Uri(Url) };
        var response = await (await http.PostAsync("signin", null)).Content.ReadFromJsonAsync<JsonElement>();
        Token = response.GetProperty("token").GetString()!;
        var claims = response.GetProperty("profile").EnumerateObject().Select(p => new Claim(p.Name, p.Value.GetString()!));
        User = new ClaimsPrincipal(new ClaimsIdentity(claims, "StandIn", "name", "role"));
    }

    /// <summary>An HttpClient to the gateway that sends the stand-in user's token.</summary>
    public HttpClient SignedInClient() => new() { BaseAddress = new Uri(Url), DefaultRequestHeaders = { Authorization = new("Bearer", Token) } };

    /// <summary>The mails the gateway's notification API has kept (also read blocking, from inside a bUnit wait).</summary>
    public async Task<JsonElement[]> MailsAsync()
    {
        using var http = SignedInClient();
        return (await http.GetFromJsonAsync<JsonElement[]>("notificationapi/api/Email").ConfigureAwait(false))!;
    }

    public async Task DisposeAsync() => await app.DisposeAsync();
}

[CollectionDefinition(nameof(GatewayCollection))]
public class GatewayCollection : ICollectionFixture<GatewayFixture>;
