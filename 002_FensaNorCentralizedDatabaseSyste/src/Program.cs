/*
 * Starts the Blazor WebAssembly client and registers everything it needs. Main builds the host
 * around AddServices, then reads the configured culture from the built container and makes it the
 * default before running. AddServices binds configuration sections to options, adds the UI
 * libraries and the mediator, and registers one named OData client per backend. It also adds typed
 * HTTP clients that share the same two message handlers, registers the domain services, and sets
 * up MSAL sign-in with one Read and one ReadWrite policy for each FeaturePermission name.
 */
using System.Globalization;
using BlazorPro.BlazorSize;
using Brinotro.Core.Domain.UnitOfWorks;
using FensaNor.CentralizedDatabaseSystem.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.PEMonthlyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates;
using FensaNor.CentralizedDatabaseSystem.Domain.DailyProductionOperationReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Roles;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Workspaces;
using FensaNor.CentralizedDatabaseSystem.Extensions;
using FensaNor.CentralizedDatabaseSystem.Handlers;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.AspNetCore.Authorization;
using OpenAPI.UserService;
using Radzen;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem;

/// <summary>
/// The start: builds the WebAssembly host, adds the root components, joins every service through
/// AddServices (which the tests call too) and runs.
/// </summary>
public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebAssemblyHostBuilder.CreateDefault(args);
        // App renders into the #app element, and HeadOutlet appends to head, which is where the
        // pages' PageTitle content ends up.
        builder.RootComponents.Add<App>("#app");
        builder.RootComponents.Add<HeadOutlet>("head::after");
        // Registration must finish before Build, because the service collection is fixed after
        // that.
        AddServices(builder.Services, builder.Configuration);

        var host = builder.Build();
        // The culture is read from the built container through IOptions. A missing DefaultCulture
        // makes the CultureInfo constructor throw, and the app does not start.
        var culture = new CultureInfo(host.Services.GetRequiredService<IOptions<CultureConfigurations>>().Value.DefaultCulture);
        // Both defaults are set before RunAsync, so dates and numbers, such as the dashboards'
        // month labels, use this culture wherever code has not set its own.
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        await host.RunAsync();
    }

    public static void AddServices(IServiceCollection services, IConfiguration configuration)
    {
        // Each section binds to an options type that consumers read through IOptions<T>. A missing
        // section leaves that type's default values.
        services.Configure<GatewayConfigurations>(configuration.GetSection("Gateway"));
        services.Configure<CultureConfigurations>(configuration.GetSection("Culture"));
        services.Configure<FeatureConfigurations>(configuration.GetSection("Feature"));
        services.Configure<RoleAuthorizationConfigurations>(configuration.GetSection("RoleAuthorization"));
        services.Configure<AzureAdConfigurations>(configuration.GetSection("AzureAd"));

        services.AddRadzenComponents();
        services.AddAntDesign();
        services.AddResizeListener();
        services.AddLocalization();

        // MediatR picks up every handler in the assembly that contains IScopedMediator.
        services.AddMediatR(options => options.RegisterServicesFromAssembly(typeof(IScopedMediator).Assembly));
        services.AddScoped<IScopedMediator, ScopedMediator>();
        // A single GlobalDataSource lives for the whole app, so the exceptions that
        // BrinotroNotificationService adds to it from any scope are collected in one place.
        services.AddSingleton<IGlobalDataSource, GlobalDataSource>();
        services.AddScoped<BrinotroNotificationService>();

        // The HTTP client factory resolves handlers for each pipeline it builds, so the message
        // handlers are registered as transient.
        services.AddTransient<FixedUrlHandler>();
        services.AddTransient<CreateActivityHandler>();
        services.AddTransient<ODataEnumHandler>();
        services.AddTransient<Handlers.AuthorizationMessageHandler>();
        // Registers an OData HTTP client for each of the seven backend names in turn.
        foreach (var service in new[] { "centralizeddatabasesystem", "view", "user", "notification", "managementofchange", "dataextractor", "report" })
        {
            services.AddODataHttpClient(service);
        }
        services.AddODataUnitOfWorks();
        services.AddScoped<IUserService, UserService>();
        services.AddScoped<IViewService, ViewService>();
        // Typed clients get a localhost base address with the backend's path. Each request passes
        // through FixedUrlHandler first and then AuthorizationMessageHandler, which is the order
        // in which they are added.
        services.AddHttpClient<IWorkspaceAPIClient, WorkspaceAPIClient>(client => client.BaseAddress = new Uri("http://localhost/workspace/"))
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<Handlers.AuthorizationMessageHandler>();
        services.AddScoped<IWorkspaceService, WorkspaceService>();
        services.AddHttpClient<IUserServiceClient, UserServiceClient>(client => client.BaseAddress = new Uri("http://localhost/userservice/"))
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<Handlers.AuthorizationMessageHandler>();
        services.AddHttpClient<INotificationAPIClient, NotificationAPIClient>(client => client.BaseAddress = new Uri("http://localhost/notificationapi/"))
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<Handlers.AuthorizationMessageHandler>();
        services.AddScoped<Domain.Notifications.INotificationService, Domain.Notifications.NotificationService>();
        services.AddHttpClient<IReportAPIClient, ReportAPIClient>(client => client.BaseAddress = new Uri("http://localhost/reportapi/"))
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<Handlers.AuthorizationMessageHandler>();
        services.AddMemoryCache();
        services.AddHttpClient<Domain.CentralizedDatabaseSystemAPI.ICentralizedDatabaseSystemAPIClient, Domain.CentralizedDatabaseSystemAPI.CentralizedDatabaseSystemAPIClient>(client => client.BaseAddress = new Uri("http://localhost/centralizeddatabasesystem/"))
            .AddHttpMessageHandler<FixedUrlHandler>()
            .AddHttpMessageHandler<Handlers.AuthorizationMessageHandler>();
        services.AddScoped<ICentralizedDatabaseSystemODataClient, CentralizedDatabaseSystemODataClient>();
        services.AddScoped<ICentralizedDatabaseSystemService, CentralizedDatabaseSystemService>();
        services.AddScoped<IPEMonthlyReportService, PEMonthlyReportService>();
        services.AddScoped<ICommonHelper, CommonHelper>();
        services.Configure<ContentUpdateNotificationServiceConfigurations>(configuration.GetSection("ContentUpdateNotificationService"));
        // This is an open generic registration: any IHubClient<T> resolves to a HubClient<T> of
        // the same T.
        services.AddScoped(typeof(IHubClient<>), typeof(HubClient<>));
        services.AddScoped<IContentUpdateNotificationService, ContentUpdateNotificationService>();
        services.AddScoped<IReportService, ReportService>();
        services.AddScoped<IDailyProductionOperationReportService, DailyProductionOperationReportService>();
        services.AddScoped<Domain.CombinedDailyReports.ICombinedDailyReportService, Domain.CombinedDailyReports.CombinedDailyReportService>();

        // Binds the AzureAd section into MSAL's authentication options. Each entry of
        // AzureAd:Scopes becomes a default access-token scope, and a missing list adds none.
        services.AddMsalAuthentication(options =>
        {
            configuration.Bind("AzureAd", options.ProviderOptions.Authentication);
            foreach (var scope in configuration.GetSection("AzureAd:Scopes").Get<string[]>() ?? [])
            {
                options.ProviderOptions.DefaultAccessTokenScopes.Add(scope);
            }
        });
        // "<Feature>.Read" and "<Feature>.ReadWrite" for every feature, each checked against the
        // user's role by UserRoleAuthorizeHandler.
        services.AddScoped<IAuthorizationHandler, UserRoleAuthorizeHandler>();
        services.AddAuthorizationCore(options =>
        {
            // foreach gives each pass its own feature variable, so every policy lambda keeps its
            // own name. A page policy such as HIPFiscalReport.Read therefore exists only if
            // FeaturePermission has a HIPFiscalReport member.
            foreach (var feature in Enum.GetNames<FeaturePermission>())
            {
                options.AddPolicy($"{feature}.Read", policy => policy.AddRequirements(
                    new UserRoleAuthorizePermission(new Permission { Name = feature, HasReadPermissoin = true })));
                // ReadWrite requires both the read and write flags, while Read requires the read
                // flag alone.
                options.AddPolicy($"{feature}.ReadWrite", policy => policy.AddRequirements(
                    new UserRoleAuthorizePermission(new Permission { Name = feature, HasReadPermissoin = true, HasWritePermission = true })));
            }
        });
        services.AddScoped<Domain.TemplateManagements.IExtraColumnService, Domain.TemplateManagements.ExtraColumnService>();
        // The personal-message services read their options from the
        // PersonalMessageNotificationService section bound here.
        services.Configure<Domain.Notifications.PersonalMessageNotificationServiceConfigurations>(configuration.GetSection("PersonalMessageNotificationService"));
        services.AddScoped<Domain.Notifications.IPersonalMessageNotificationService, Domain.Notifications.PersonalMessageNotificationService>();
        services.AddScoped<Domain.Notifications.IPersonalMessageService, Domain.Notifications.PersonalMessageService>();
    }
}
