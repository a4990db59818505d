using System.Security.Claims;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CommunicationSystems;
using Microsoft.AspNetCore.Components;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// This class does not derive from ProgramContext. Each test builds its own context for a chosen
/// user.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class DailyRecordPermissionTests(GatewayFixture gateway)
{
    /// <summary>
    /// Add, Edit and Delete stand behind "Operation.ReadWrite": a user who may only read operation
    /// records gets View and Refresh in the grid's menu.
    /// </summary>
    [Fact]
    public void OperationReaderGetsOnlyViewAndRefresh()
    {
        // The role can only read Operation, with no write permission.
        var role = new Role { Name = "Operation Reader", Permissions = [new Permission { Name = "Operation", HasReadPermissoin = true }] };
        gateway.Store.Add("User", role);
        gateway.Store.Add("User", new User { Name = "Operation Reader", Email = "operation.reader@example.com", Status = UserStatus.Active, RoleId = role.Id });
        var record = new DailyCommunicationSystem { Remark = "Radio check", DateUI = DateTime.Today };
        gateway.Store.Add("CentralizedDatabaseSystem", record);
        try
        {
            using var context = new Context(gateway, new ClaimsPrincipal(new ClaimsIdentity(
                [new Claim("name", "Operation Reader"), new Claim("preferred_username", "operation.reader@example.com")], "StandIn", "name", "role")));
            context.Services.GetRequiredService<NavigationManager>().NavigateTo("/CommunicationSystem");
            var app = context.Render<App>();
            var wait = TimeSpan.FromSeconds(30);

            app.WaitForAssertion(() => Assert.Contains("Radio check", app.Find(".rz-data-grid tbody").TextContent), wait);
            // A right-click that landed on a cell the grid was replacing opens no menu: click again then.
            app.WaitForAssertion(() =>
            {
                if (app.FindAll(".rz-context-menu").Count == 0)
                {
                    DailyRecordTests.OpenCellMenu(app);
                }

                Assert.Equal(["View ...", "Refresh"],
                    app.FindAll(".rz-context-menu .rz-navigation-item-text").Select(item => item.TextContent.Trim()));
            }, wait);
        }
        finally
        {
            // The record is removed even on failure, so the other tests of the shared gateway
            // never list it.
            gateway.Store.List("CentralizedDatabaseSystem", typeof(DailyCommunicationSystem)).Remove(record.Id);
        }
    }

    /// <summary>
    /// This context renders the app as the given user.
    /// </summary>
    private sealed class Context(GatewayFixture gateway, ClaimsPrincipal user) : ProgramContext(gateway, user);
}
