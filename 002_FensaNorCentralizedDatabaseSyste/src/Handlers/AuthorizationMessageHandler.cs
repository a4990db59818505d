/*
 * Attaches a bearer access token to outgoing HTTP requests. On every send it asks the token
 * provider for a token and sets the Authorization header when one is usable; when the provider
 * reports that interactive sign-in is required, it starts navigation to the login page instead.
 */
using System.Net;
using System.Net.Http.Headers;
using FensaNor.CentralizedDatabaseSystem.Configurations;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Options;

namespace FensaNor.CentralizedDatabaseSystem.Handlers;

public class AuthorizationMessageHandler : DelegatingHandler
{
    private readonly IAccessTokenProvider provider;
    private readonly NavigationManager navigation;

    public AuthorizationMessageHandler(
        IAccessTokenProvider provider,
        NavigationManager navigationManager,
        IOptions<AzureAdConfigurations> azureAdConfigurations)
    {
        this.provider = provider;
        this.navigation = navigationManager;
    }

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken)
    {
        // Add the token to outgoing request
        AccessTokenResult result = await this.provider.RequestAccessToken();
        // A token whose value is empty or whitespace is treated as missing, so a blank Bearer
        // header is never set.
        if (result.TryGetToken(out var token) && !string.IsNullOrWhiteSpace(token.Value))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token.Value);
        }
        else if (result.Status == AccessTokenResultStatus.RequiresRedirect)
        {
            // Navigate to login
            Console.WriteLine("Redirecting to: {0}", result.InteractiveRequestUrl);
            this.navigation.NavigateToLogin(result.InteractiveRequestUrl);
        }
        // The request is forwarded in every branch, so after a login redirect or any other failed
        // token status it still goes out without an Authorization header.
        return await base.SendAsync(request, cancellationToken);
    }
}
