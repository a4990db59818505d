// Stand-in for the backend gateway: builds the whole program so it can be run or started in-process by tests.
using Microsoft.AspNetCore.Authentication;

namespace Gateway;

public static class GatewayApp
{
    /// <summary>Builds and configures the gateway (not yet running). <paramref name="configure"/> lets tests
    /// adjust the builder first, e.g. <c>b =&gt; b.WebHost.UseTestServer()</c>.</summary>
    public static WebApplication Create(string[] args, Action<WebApplicationBuilder> configure = null)
    {
        var assembly = typeof(GatewayApp).Assembly;
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            Args = args,
            ApplicationName = assembly.GetName().Name,
            ContentRootPath = Path.GetDirectoryName(assembly.Location),
        });
        builder.WebHost.UseStaticWebAssets();
        builder.Services.Configure<SignInSettings>(builder.Configuration.GetSection("SignIn"));
        builder.Services.AddSingleton<SignInTokens>();
        builder.Services.AddAuthentication(SignInHandler.Scheme)
            .AddScheme<AuthenticationSchemeOptions, SignInHandler>(SignInHandler.Scheme, null);
        builder.Services.AddAuthorization();
        builder.Services.AddCors(cors => cors.AddDefaultPolicy(policy => policy.AllowAnyOrigin().AllowAnyHeader().AllowAnyMethod()
            .WithExposedHeaders("Location", "OData-Version", "Preference-Applied")));
        builder.Services.AddODataServices();
        builder.Services.AddSingleton<WorkspaceFiles>();
        builder.Services.AddSingleton<Mailbox>();
        builder.Services.AddSingleton<Historian>();
        builder.Services.AddSignalR();
        builder.Services.AddPersonalMessages();
        configure?.Invoke(builder);

        var app = builder.Build();
        app.SeedUser();
        app.UseSignInScript(); // before the static files, so it wins over the MSAL package's script
        app.UseBlazorFrameworkFiles();
        app.UseStaticFiles();
        app.UseRouting();
        app.UseCors();
        app.UseAuthentication();
        app.UseAuthorization();
        app.MapSignIn();
        app.MapWorkspaces();
        app.MapUserServiceApi();
        app.MapNotificationApi();
        app.MapReportApi();
        app.MapWells();
        app.MapHub<ContentUpdateHub>("/hubs/contentupdate");
        app.MapHIPFiscalMeteringReports();
        app.MapHub<PersonalMessageHub>("/hubs/personalmessage");
        app.MapControllers().RequireAuthorization(); // the OData services, and any other controller of the gateway
        app.MapFallbackToFile("index.html");
        return app;
    }
}
