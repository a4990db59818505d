/*
 * Drives the availability and reliability management, dashboard and monthly facilities pages
 * through the routed App. Figures are written straight to the gateway through the
 * DailyAvailabilityAndReliability service and read back the same way. Each test opens a page with
 * Open, or with ReaderContext.Open for a different signed-in user. It then acts through OpenMenu
 * and ChooseMonth, and checks either the store through WaitForRecordAsync or the rendered table
 * through Cells. OpenMenu and WaitForAsync poll because the grid's menu items and the gateway's
 * writes arrive after the render that set them going.
 */
using System.Security.Claims;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.AspNetCore.Components;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// The three availability and reliability pages, opened through the router. Each test keeps to a
/// year and facility of its own, as the gateway's store is shared.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class AvailabilityAndReliabilityTests : ProgramContext
{
    /// <summary>
    /// Any call to Radzen.createChart, whatever its arguments, gets an 800 by 300 rectangle, so the
    /// dashboard chart can lay itself out without a browser.
    /// </summary>
    public AvailabilityAndReliabilityTests(GatewayFixture gateway) : base(gateway)
    {
        // The browser's answer for the dashboard chart's size.
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new Radzen.Blazor.Rendering.Rect { Width = 800, Height = 300 });
    }

    /// <summary>
    /// Resolved anew from this context's services on each use; the tests both insert through it and
    /// poll it for what the page saved.
    /// </summary>
    private IGenericService<DailyAvailabilityAndReliability> Records
        => Services.GetRequiredService<IUnitGenericService<DailyAvailabilityAndReliability, ICentralizedDatabaseSystemUnitOfWork>>();

    [Fact]
    public async Task ReportManagementAddsEditsAndDeletesFiguresThroughTheDialog()
    {
        var app = Open("AvailabilityAndReliabilityReportManagement");
        // Add: from the empty grid's menu, or a row's when other tests left records.
        OpenMenu(app, ".no-record-to-display, .rz-data-row td:not(.rz-col-icon)", "Add");
        app.WaitForElement("form");
        // The dialog's inputs are found by their name attributes, and Change raises each input's
        // change event with the value.
        foreach (var (name, value) in new[] { ("EquipmentType", "Managed Compressor"), ("EquipmentID", "MC-1"), ("EquipmentDescription", "Export gas compressor"), ("Uptime", "28"), ("Downtime", "1"), ("Standby", "1"), ("Maintenance", "1") })
        {
            app.Find($"form input[name={name}]").Change(value);
        }
        // The date picker is not typed into: its ValueChanged callback is invoked on the
        // renderer's dispatcher with the first of March 2001, a year no other test here uses.
        var picker = app.FindComponent<AntDesign.DatePicker<DateTime>>();
        await app.InvokeAsync(() => picker.Instance.ValueChanged.InvokeAsync(new DateTime(2001, 3, 1)));
        app.Find("form").Submit();
        // Polls the MC-1 records until the new uptime of 28 appears, then checks that the picked
        // date reached the stored DateUI.
        var added = await WaitForRecordAsync(x => x.Uptime == 28);
        Assert.Equal(new DateTime(2001, 3, 1), added.DateUI);

        // Edit.
        app.WaitForAssertion(() => Assert.Contains("Managed Compressor", app.Find(".rz-data-grid").TextContent));
        // The grid had to show Managed Compressor first, so the menu opens on the new row and not
        // on one still loading.
        OpenMenu(app, ManagedRowCell, "Edit ...");
        app.WaitForElement("form input[name=Uptime]").Change("27");
        app.Find("form").Submit();
        // Matching on added.Id as well proves the same record was updated rather than a second one
        // added.
        await WaitForRecordAsync(x => x.Uptime == 27 && x.Id == added.Id);

        // Delete, after the confirmation.
        app.WaitForAssertion(() => Assert.Contains("27", app.Find(ManagedRowCell).Closest("tr")!.TextContent));
        // The row showing 27 means the edited record has been reloaded before the delete is asked
        // for.
        OpenMenu(app, ManagedRowCell, "Delete ...");
        app.WaitForElement(".rz-dialog button");
        app.InvokeAsync(() => app.FindAll(".rz-dialog button").First(x => x.TextContent.Contains("Yes")).Click());
        // Done once no MC-1 record is left in the store.
        await WaitForAsync(async () => await Records.Get().Where(x => x.EquipmentID == "MC-1").FirstOrDefaultAsync() == null);
    }

    [Fact]
    public void ReaderWithoutWritePermissionGetsNoAddEditOrDelete()
    {
        // Read permission only for AvailabilityAndReliability; no write flag is set.
        var role = new Role { Name = "AR Reader", Permissions = [new Permission { Name = "AvailabilityAndReliability", HasReadPermissoin = true }] };
        // The role and the user go into the User service's store, with the user linked to the role
        // by RoleId.
        Gateway.Store.Add("User", role);
        Gateway.Store.Add("User", new User { Name = "AR Reader", Email = "ar.reader@example.com", Status = UserStatus.Active, RoleId = role.Id });
        // The principal's name and preferred_username claims carry that user's name and e-mail,
        // and "name" is the identity's name claim type. The separate context is disposed at the
        // end of the test.
        using var reader = new ReaderContext(Gateway, new ClaimsPrincipal(new ClaimsIdentity([new Claim("name", "AR Reader"), new Claim("preferred_username", "ar.reader@example.com")], "StandIn", "name", "role")));
        var app = reader.Open();

        // Past the grid's policy check (the page's check has passed), then open the menu afresh.
        OpenMenu(app, ".no-record-to-display, .rz-data-row td:not(.rz-col-icon)", "Refresh");
        // Refresh shows as soon as the menu renders at all. The one-second pause then lets the
        // write check finish before the menu is opened again.
        Thread.Sleep(1000);
        // This right-click is not retried; the assertion below waits for the menu it opens.
        app.InvokeAsync(() => app.Find(".no-record-to-display, .rz-data-row td:not(.rz-col-icon)").ContextMenu());

        // View is there too when the menu opens on a row.
        app.WaitForAssertion(() => Assert.Equal(["Refresh"], app.FindAll(".rz-navigation-item-text").Select(x => x.TextContent.Trim()).Where(x => x != "View ...")));
    }

    /// <summary>
    /// A second ProgramContext with its own services and the given principal, sharing the gateway;
    /// its Open shows the management page for that user.
    /// </summary>
    private sealed class ReaderContext(GatewayFixture gateway, ClaimsPrincipal user) : ProgramContext(gateway, user)
    {
        public IRenderedComponent<App> Open()
        {
            Services.GetRequiredService<NavigationManager>().NavigateTo("/AvailabilityAndReliability/AvailabilityAndReliabilityReportManagement");
            return Render<App>();
        }
    }

    [Fact]
    public async Task DashboardShowsEachFacilitysFiguresPerMonthAndOverall()
    {
        // Last year, so ChooseMonth steps back one year; the facility names keep these rows apart
        // from other tests' rows.
        var year = DateTime.Today.Year - 1;
        // January: 28 + 1 + 1 + 1 = 31 days with 29 available, so 93.55% availability. Reliability
        // leaves the maintenance day out of the total: 29 of 30 is 96.67%.
        await AddAsync("Dashboard Compressor", new DateTime(year, 1, 1), uptime: 28, downtime: 1, standby: 1, maintenance: 1);
        // February: 27 of 28 days are available (96.43%), and 27 of 27 for reliability (100.00%),
        // since its one other day is maintenance.
        await AddAsync("Dashboard Compressor", new DateTime(year, 2, 1), uptime: 27, downtime: 0, standby: 0, maintenance: 1);
        // July lies past February, so it counts in the year-end figures and in Q3 (11 of 31,
        // 35.48%) but not in the year to date.
        await AddAsync("Dashboard Compressor", new DateTime(year, 7, 1), uptime: 11, downtime: 20, standby: 0, maintenance: 0);
        await AddAsync("Dashboard Generator", new DateTime(year, 1, 1), uptime: 31, downtime: 0, standby: 0, maintenance: 0);
        var app = Open("AvailabilityAndReliabilityDashboardView");

        // February is the chosen month, so YTD covers January and February.
        ChooseMonth(app, yearsBack: 1, "Feb");

        app.WaitForAssertion(() =>
        {
            // Month cells, then YTD (Jan-Feb), YEP (the year), Q1..Q4.
            Assert.Equal(["Dashboard Compressor", "Availability", "93.55%", "96.43%", "%", "%", "%", "%", "35.48%", "%", "%", "%", "%", "%", "94.92%", "74.44%", "94.92%", "%", "35.48%", "%"], Cells(app, "Dashboard Compressor"));
            // The reliability row follows the availability row. Its YTD of 56 of 57 days gives
            // 98.25% and its year of 67 of 88 gives 76.14%. Availability's YTD is 56 of 59
            // (94.92%) and its year is 67 of 90 (74.44%). Months without records show a bare %.
            Assert.Equal(["Reliability", "96.67%", "100.00%", "%", "%", "%", "%", "35.48%", "%", "%", "%", "%", "%", "98.25%", "76.14%", "98.25%", "%", "35.48%", "%"], Cells(app, "Dashboard Compressor", 1));
            // Only the Generator's January is checked: 31 of 31 days.
            Assert.Equal(["Dashboard Generator", "Availability", "100.00%"], Cells(app, "Dashboard Generator").Take(3));
            // Overall to February: (29 + 27 + 31) available days of 90.
            var overall = app.FindAll("thead tr").First(x => x.TextContent.Contains($"{year} Availability YTD"));
            // The last cell of the header row labelled with the year's YTD availability.
            Assert.Equal("96.67%", overall.Children.Last().TextContent);
        });
    }

    [Fact]
    public async Task MonthlyFacilitiesReportShowsTheChosenMonthForEachFacility()
    {
        // Two years back, a year of its own for this test.
        var year = DateTime.Today.Year - 2;
        await AddAsync("Monthly Compressor", new DateTime(year, 1, 1), uptime: 28, downtime: 1, standby: 1, maintenance: 1);
        // The two February records of the same facility are summed: 2 unplanned, 3 planned and 3
        // standby days, with 20 + 28 = 48 on duty, as the first expected cells show.
        await AddAsync("Monthly Compressor", new DateTime(year, 2, 1), uptime: 20, downtime: 2, standby: 3, maintenance: 3);
        await AddAsync("Monthly Compressor", new DateTime(year, 2, 1), uptime: 28, downtime: 0, standby: 0, maintenance: 0);
        // The Generator has only March, so its February day counts are zero, its February and YTD
        // cells are a bare %, and its YEP is 100.00%.
        await AddAsync("Monthly Generator", new DateTime(year, 3, 1), uptime: 31, downtime: 0, standby: 0, maintenance: 0);
        var app = Open("AvailabilityAndReliabilityMonthlyFacilitiesReportView");

        ChooseMonth(app, yearsBack: 2, "Feb");

        app.WaitForAssertion(() =>
        {
            // Days (unplanned, planned, standby, on-duty), then availability and reliability for
            // February, YTD and YEP (each reliability first).
            Assert.Equal(["Monthly Compressor", "2", "3", "3", "48", "91.07%", "96.23%", "96.39%", "91.95%", "96.39%", "91.95%"], Cells(app, "Monthly Compressor"));
            Assert.Equal(["Monthly Generator", "0", "0", "0", "0", "%", "%", "%", "%", "100.00%", "100.00%"], Cells(app, "Monthly Generator"));
        });
    }

    private IRenderedComponent<App> Open(string page)
    {
        // Every page sits under /AvailabilityAndReliability/, and the App's router renders the
        // page for the current address.
        Services.GetRequiredService<NavigationManager>().NavigateTo("/AvailabilityAndReliability/" + page);
        return Render<App>();
    }

    /// <summary>
    /// Equipment type and ID both take the facility name, and DateUI takes the given month's date.
    /// </summary>
    private Task AddAsync(string facility, DateTime month, decimal uptime, decimal downtime, decimal standby, decimal maintenance)
        => Records.InsertAsync(new DailyAvailabilityAndReliability
        {
            EquipmentType = facility, EquipmentID = facility, DateUI = month,
            Uptime = uptime, Downtime = downtime, Standby = standby, Maintenance = maintenance,
        });

    private static void ChooseMonth(IRenderedComponent<App> app, int yearsBack, string month)
    {
        // The year picker must be showing before its buttons are clicked.
        app.WaitForElement("#prev-year");
        for (var i = 1; i <= yearsBack; i++)
        {
            // Each click goes back one year, and the shown year is awaited before the next click,
            // so yearsBack = 2 ends on the year two before today's.
            app.InvokeAsync(() => app.Find("#prev-year").Click());
            app.WaitForAssertion(() => Assert.Equal($"{DateTime.Today.Year - i}", app.Find("#current-year").TextContent));
        }
        // The month button is matched on its exact text, such as Feb.
        app.InvokeAsync(() => app.FindAll(".month-year-picker button").First(x => x.TextContent == month).Click());
    }

    private static string[] Cells(IRenderedComponent<App> app, string facility, int rowAfter = 0)
    {
        var rows = app.FindAll("tbody tr").ToList();
        // The facility's first row is its availability row, and rowAfter = 1 reaches the
        // reliability row below it. While no such row exists, FindIndex gives -1, so the indexing
        // throws or the wrong row fails the caller's assertion, and WaitForAssertion tries again.
        var row = rows[rows.FindIndex(x => x.TextContent.Contains(facility)) + rowAfter];
        return row.Children.Select(x => x.TextContent.Trim()).ToArray();
    }

    /// <summary>
    /// The grid groups its rows by equipment type, so the managed row is found by its equipment ID
    /// (the menu opens from the cell around it).
    /// </summary>
    private const string ManagedRowCell = ".rz-data-row span[title='MC-1']";

    private static void OpenMenu(IRenderedComponent<App> app, string target, string item)
    {
        // The first page of a run waits for sign-in and the app's first load; Add, Edit and
        // Delete show once the grid's read-write policy check is done.
        app.WaitForElement(target, TimeSpan.FromSeconds(10));
        // Up to 50 right-clicks 200 ms apart, about ten seconds, until an item with exactly this
        // text shows; if it never does, First below throws.
        for (var tries = 0; tries < 50 && !app.FindAll(".rz-navigation-item-text").Any(x => x.TextContent.Trim() == item); tries++)
        {
            app.InvokeAsync(() => app.Find(target).ContextMenu());
            Thread.Sleep(200);
        }
        app.InvokeAsync(() => app.FindAll(".rz-navigation-item-text").First(x => x.TextContent.Trim() == item).Click());
    }

    private async Task<DailyAvailabilityAndReliability> WaitForRecordAsync(Func<DailyAvailabilityAndReliability, bool> match)
    {
        DailyAvailabilityAndReliability record = null;
        // Only MC-1 records are read, the management test's equipment. The last match fetched is
        // kept in record for the caller.
        await WaitForAsync(async () => (record = (await Records.Get().Where(x => x.EquipmentID == "MC-1").ToCollectionAsync()).FirstOrDefault(match)) != null);
        return record;
    }

    private static async Task WaitForAsync(Func<Task<bool>> condition)
    {
        // Up to 50 checks 100 ms apart, roughly five seconds. The final Assert.True checks once
        // more, so a timeout fails the test.
        for (var i = 0; i < 50 && !await condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(await condition());
    }
}
