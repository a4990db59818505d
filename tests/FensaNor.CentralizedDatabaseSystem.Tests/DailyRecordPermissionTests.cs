/*
 * Checks that a user whose role grants only read permission sees the pages but not their write
 * actions. Each test adds a role and a user bound to it to the User service. It stores one record
 * in the CentralizedDatabaseSystem service, renders the App in a context signed in as that user,
 * and asserts the buttons or menu items offered. The record is removed from the store in finally.
 */
using System.Security.Claims;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CommunicationSystems;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using Microsoft.AspNetCore.Components;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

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
        // The role holds a single permission, Operation, with only the read flag set.
        var role = new Role { Name = "Operation Reader", Permissions = [new Permission { Name = "Operation", HasReadPermissoin = true }] };
        // The role is added first, so the store has given it its Id before the user copies RoleId.
        gateway.Store.Add("User", role);
        gateway.Store.Add("User", new User { Name = "Operation Reader", Email = "operation.reader@example.com", Status = UserStatus.Active, RoleId = role.Id });
        // Dated today, so the record falls in the grid's default range.
        var record = new DailyCommunicationSystem { Remark = "Radio check", DateUI = DateTime.Today };
        gateway.Store.Add("CentralizedDatabaseSystem", record);
        try
        {
            // The identity names "name" as its name claim type and "role" as its role claim type;
            // its preferred_username is the seeded user's address.
            using var context = new Context(gateway, new ClaimsPrincipal(new ClaimsIdentity(
                [new Claim("name", "Operation Reader"), new Claim("preferred_username", "operation.reader@example.com")], "StandIn", "name", "role")));
            context.Services.GetRequiredService<NavigationManager>().NavigateTo("/CommunicationSystem");
            var app = context.Render<App>();
            var wait = TimeSpan.FromSeconds(30);

            // The grid must show the seeded record before its menu is opened.
            app.WaitForAssertion(() => Assert.Contains("Radio check", app.Find(".rz-data-grid tbody").TextContent), wait);
            // A right-click that landed on a cell the grid was replacing opens no menu: click again then.
            app.WaitForAssertion(() =>
            {
                if (app.FindAll(".rz-context-menu").Count == 0)
                {
                    DailyRecordTests.OpenCellMenu(app);
                }

                // Add, Edit and Delete are absent; only these two items remain.
                Assert.Equal(["View ...", "Refresh"],
                    app.FindAll(".rz-context-menu .rz-navigation-item-text").Select(item => item.TextContent.Trim()));
            }, wait);
        }
        finally
        {
            // The record is removed by its store-assigned Id.
            gateway.Store.List("CentralizedDatabaseSystem", typeof(DailyCommunicationSystem)).Remove(record.Id);
        }
    }

    /// <summary>
    /// Approve, Reject, Download and Email on a report card stand behind the report permission:
    /// a user who may only read reports still gets the list, with View, New Tab and History.
    /// </summary>
    [Fact]
    public void ReportReaderGetsTheReportCardsWithoutTheirActions()
    {
        // Read access to the report page alone, without the permission the card actions need.
        var role = new Role { Name = "Report Reader", Permissions = [new Permission { Name = "DailyProductionOperationReport", HasReadPermissoin = true }] };
        gateway.Store.Add("User", role);
        gateway.Store.Add("User", new User { Name = "Report Reader", Email = "report.reader@example.com", Status = UserStatus.Active, RoleId = role.Id });
        // Dated on the first of the current month, so it is among the cards the page lists when it
        // opens.
        var report = new DailyProductionOperationsReport { Date = new DateTimeOffset(DateTime.Today.Year, DateTime.Today.Month, 1, 0, 0, 0, TimeSpan.Zero), Status = DailyProductionOperationsReportStatus.Completed };
        gateway.Store.Add("CentralizedDatabaseSystem", report);
        try
        {
            using var context = new Context(gateway, new ClaimsPrincipal(new ClaimsIdentity(
                [new Claim("name", "Report Reader"), new Claim("preferred_username", "report.reader@example.com")], "StandIn", "name", "role")));
            context.Services.GetRequiredService<NavigationManager>().NavigateTo("/Operation/DailyProductionOperationReport");
            var app = context.Render<App>();

            // The card is matched by the date in local time, and only its three viewing buttons
            // may be offered.
            app.WaitForAssertion(() => Assert.Equal(["View", "New Tab", "History"],
                app.FindAll(".card").Single(card => card.TextContent.Contains($"Report Date: {report.Date.ToLocalTime():d}")).QuerySelectorAll("button").Select(button => button.TextContent.Trim())), TimeSpan.FromSeconds(30));
        }
        finally
        {
            gateway.Store.List("CentralizedDatabaseSystem", typeof(DailyProductionOperationsReport)).Remove(report.Id);
        }
    }

    /// <summary>
    /// Renders the program as the given user instead of the default signed-in one.
    /// </summary>
    private sealed class Context(GatewayFixture gateway, ClaimsPrincipal user) : ProgramContext(gateway, user);
}
