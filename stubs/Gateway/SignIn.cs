// Stand-in for the sign-in service (Azure AD): signs in the one user the settings name and accepts only its own tokens.
using System.Buffers.Text;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;

namespace Gateway;

public sealed class SignInSettings
{
    public string Name { get; set; }
    public string Email { get; set; }
    public string ObjectId { get; set; }
    public string Key { get; set; }
    public double Hours { get; set; } = 12;
}

/// <summary>Issues and checks tokens of the form base64url(oid|expiry).base64url(HMAC-SHA256).</summary>
public sealed class SignInTokens(IOptions<SignInSettings> options)
{
    readonly SignInSettings settings = options.Value;
    readonly byte[] key = string.IsNullOrEmpty(options.Value.Key)
        ? RandomNumberGenerator.GetBytes(32) : Encoding.UTF8.GetBytes(options.Value.Key);

    public Dictionary<string, string> Profile() => new()
    {
        ["name"] = settings.Name,
        ["preferred_username"] = settings.Email,
        ["email"] = settings.Email,
        ["oid"] = settings.ObjectId,
    };

    public (string Token, DateTimeOffset Expires) Issue()
    {
        var expires = DateTimeOffset.UtcNow.AddHours(settings.Hours);
        var payload = Encoding.UTF8.GetBytes($"{settings.ObjectId}|{expires.ToUnixTimeSeconds()}");
        // Tokens in this stub have two dot-separated parts, a payload of only the object id and
        // the expiry in Unix seconds, and an HMAC-SHA256 over that payload made with one key that
        // both issues and checks them, unlike Azure AD, which issues three-part JWTs signed with
        // its RSA keys.
        return ($"{Base64Url.EncodeToString(payload)}.{Base64Url.EncodeToString(HMACSHA256.HashData(key, payload))}", expires);
    }

    public ClaimsPrincipal Validate(string token)
    {
        var parts = token.Split('.');
        if (parts.Length != 2 || !Base64Url.IsValid(parts[0]) || !Base64Url.IsValid(parts[1])) return null;
        var payload = Base64Url.DecodeFromChars(parts[0]);
        if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(key, payload), Base64Url.DecodeFromChars(parts[1])))
            return null;
        var fields = Encoding.UTF8.GetString(payload).Split('|');
        if (fields.Length != 2 || fields[0] != settings.ObjectId || !long.TryParse(fields[1], out var expiry)
            || DateTimeOffset.FromUnixTimeSeconds(expiry) <= DateTimeOffset.UtcNow) return null;
        // The claims are rebuilt from the settings, because the token carries only the object id;
        // an Azure AD token carries its claims in the token itself.
        var claims = Profile().Select(p => new Claim(p.Key, p.Value));
        return new ClaimsPrincipal(new ClaimsIdentity(claims, SignInHandler.Scheme, "name", "role"));
    }
}

/// <summary>Authenticates "Authorization: Bearer &lt;token&gt;" (or ?access_token= for hub connections).</summary>
public sealed class SignInHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger,
    UrlEncoder encoder, SignInTokens tokens) : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string Scheme = "Bearer";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        string header = Request.Headers.Authorization;
        var token = header?.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) == true
            ? header[7..].Trim() : Request.Query["access_token"].ToString();
        if (string.IsNullOrEmpty(token)) return Task.FromResult(AuthenticateResult.NoResult());
        var principal = tokens.Validate(token);
        return Task.FromResult(principal == null
            ? AuthenticateResult.Fail("The token was not issued by this gateway or has expired.")
            : AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme)));
    }
}

public static class SignInEndpoints
{
    const string ScriptPath = "/_content/Microsoft.Authentication.WebAssembly.Msal/AuthenticationService.js";
    static readonly byte[] Script = ReadScript();

    static byte[] ReadScript()
    {
        using var stream = typeof(SignInEndpoints).Assembly.GetManifestResourceStream("AuthenticationService.js");
        using var copy = new MemoryStream();
        stream.CopyTo(copy);
        return copy.ToArray();
    }

    /// <summary>Answers the path index.html loads the MSAL script from with the stand-in script.</summary>
    public static void UseSignInScript(this WebApplication app) =>
        app.Map(ScriptPath, branch => branch.Run(context =>
        {
            context.Response.ContentType = "text/javascript";
            context.Response.Headers.CacheControl = "no-cache";
            return context.Response.Body.WriteAsync(Script).AsTask();
        }));

    public static void MapSignIn(this WebApplication app)
    {
        app.MapPost("/signin", (SignInTokens tokens) =>
        {
            var (token, expires) = tokens.Issue();
            return new { token, expires, profile = tokens.Profile() };
        });
    }
}
