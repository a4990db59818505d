/*
 * Tests that open the well allocation pages through the program's router against the in-process
 * gateway and check what the pages show or store. Each test seeds data first, either straight into
 * the gateway's "CentralizedDatabaseSystem" store or by sending a command through the program's
 * scoped mediator, and then opens a page. Loading and permission checks finish after the first
 * render, so every check polls with WaitForAssertion under a timeout instead of asserting once.
 */
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>The well allocation pages, opened through the router.</summary>
[Collection(nameof(GatewayCollection))]
public class WellPageTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// The address is set before App renders, so the router's first render already resolves the
    /// requested page.
    /// </summary>
    private IRenderedComponent<App> Open(string page)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(page);
        return Render<App>();
    }

    [Fact]
    public void PEMonthlyReportShowsTheReportOfTheMonth()
    {
        // The report date and the tests' month use the first day of the current month, so the
        // page's default month can find the report without a month being picked.
        var month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        Gateway.Store.Add("CentralizedDatabaseSystem", new PEReport
        {
            Date = new DateTimeOffset(month, TimeSpan.Zero),
            MonthlyWellTests = [new MonthlyWellTest { WellName = "HL-1", Month = month }, new MonthlyWellTest { WellName = "HL-2", Month = month }],
        });

        var page = Open("/WellAllocation/PEMonthlyReport");

        // Two MonthlyWellTest entries were seeded, so the page's count text must read 2.
        page.WaitForAssertion(() => Assert.Contains("Monthly well tests: 2", page.Find("main").TextContent), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task WellTestValidationPageListsTheMonthsOpenTests()
    {
        // Seeding goes through the program's own command handling rather than the store, so the
        // page lists whatever that path produces for the test.
        await Services.GetRequiredService<IScopedMediator>().SendAsync(new ProsperMatchDataCommand
        {
            DailyRawWellTest = new() { WellName = "LA-1", WellTestName = "Page test", Date = DateTime.Today, GasTestRate = 7 },
        });

        var page = Open("/wellallocation/welltestvalidation");

        // The grid renders well names as input values, which is why the check selects on the value
        // attribute.
        page.WaitForAssertion(() => Assert.NotEmpty(page.FindAll("input[value='LA-1']")), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void ExtractedWellTestAddStoresARawTestOfTheGridsType()
    {
        var page = Open("/wellallocation/welltestvalidation");
        // The click sits inside the wait so it is retried; First throws until the Add button has
        // rendered.
        page.WaitForAssertion(() => page.FindAll("button").First(x => x.TextContent.Contains("Add")).Click(), TimeSpan.FromSeconds(10));

        // The dialog opens after the click, so the first field's lookup is retried until the
        // dialog exists.
        page.WaitForAssertion(() => page.Find(".rz-dialog input[name=WellName]").Change("LA-9"), TimeSpan.FromSeconds(10));
        page.Find(".rz-dialog input[name=WellTestName]").Change("Extracted add test");
        // The start and end time inputs are reached through the label text of their row.
        page.FindAll(".rz-dialog .row").First(x => x.TextContent.StartsWith("Test Start Time")).QuerySelector("input")!.Change("13");
        page.FindAll(".rz-dialog .row").First(x => x.TextContent.StartsWith("Test End Time")).QuerySelector("input")!.Change("14");
        page.Find(".rz-dialog input[name=WHP]").Change("95.5");
        page.Find(".rz-dialog form").Submit();

        // The dialog never sets a test type, so MPFM in the stored test must come from the grid
        // the dialog was opened on.
        page.WaitForAssertion(() => Assert.Equal(RawWellTestTypeEnum.MPFM, Gateway.Store.All<DailyRawWellTest>("CentralizedDatabaseSystem").Single(x => x.WellTestName == "Extracted add test").RawWellTestType), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task RawWellTestPageListsTheRawTestsEntered()
    {
        await Services.GetRequiredService<IScopedMediator>().SendAsync(new UpsertDailyRawWellTestCommand
        {
            DailyRawWellTest = new DailyRawWellTest { WellName = "BU-2", WellTestName = "Raw page test", DateUI = DateTime.Today, RawWellTestType = RawWellTestTypeEnum.Surface, TestStartTime = TimeSpan.FromHours(6), TestEndTime = TimeSpan.FromHours(7) },
        });

        var page = Open("/wellallocation/rawwelltest");

        page.WaitForAssertion(() => Assert.Contains("Raw page test", page.Markup), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task RawWellTestMenuShowsTheReadWriteItems()
    {
        await Services.GetRequiredService<IScopedMediator>().SendAsync(new UpsertDailyRawWellTestCommand
        {
            DailyRawWellTest = new DailyRawWellTest { WellName = "BU-3", WellTestName = "Raw menu test", DateUI = DateTime.Today, RawWellTestType = RawWellTestTypeEnum.Surface, TestStartTime = TimeSpan.FromHours(6), TestEndTime = TimeSpan.FromHours(7) },
        });
        // The menu items sit behind the read-write policy, so both the row and the Add button are
        // awaited before the menu is opened.
        var page = Open("/wellallocation/rawwelltest");
        page.WaitForAssertion(() => Assert.Contains("Raw menu test", page.Markup), TimeSpan.FromSeconds(10));
        // The header's Add button stands behind the same policy, so it shows once the check is answered.
        page.WaitForAssertion(() => Assert.Contains(page.FindAll("button"), button => button.TextContent.Contains("Add")), TimeSpan.FromSeconds(10));

        DailyRecordTests.OpenCellMenu(page);

        // The menu renders after the right-click, so only the first item is awaited and the second
        // is checked directly.
        page.WaitForAssertion(() => Assert.Contains("Edit ...", page.Find(".rz-context-menu").TextContent), TimeSpan.FromSeconds(10));
        Assert.Contains("Delete ...", page.Find(".rz-context-menu").TextContent);
    }

    [Fact]
    public void RawWellTestGridCountsEveryTestOfTheMonthNotOnlyTheLoadedPage()
    {
        // Hourly readings of five days: more than the first page the grid asks for (106 rows without a browser's viewport).
        for (var i = 0; i < 120; i++)
            Gateway.Store.Add("CentralizedDatabaseSystem", new DailyRawWellTest { WellName = "BU-1ST1", WellTestName = "Hourly", DateUI = new DateTime(DateTime.Today.Year, 1, 1 + i / 24), RawWellTestType = RawWellTestTypeEnum.Surface, TestStartTime = TimeSpan.FromHours(i % 24), TestEndTime = TimeSpan.FromHours(i % 24 + 0.5) });

        // The i / 24 part gives the days January 1 to 5 and i % 24 the hour, so i = 119 is January
        // 5, 23:00 to 23:30, and 5 × 24 = 120 tests in all.
        var page = Open("/wellallocation/rawwelltest");
        // The seeded tests fall in January of this year, so the month picker switches the grid to
        // that month.
        page.WaitForAssertion(() => page.FindAll(".month-year-picker button").First(x => x.TextContent == "Jan").Click(), TimeSpan.FromSeconds(10));

        // Count is the total reported for the month, so 120 passes only if it is not the number of
        // rows loaded.
        page.WaitForAssertion(() => Assert.Equal(120, page.FindComponent<RadzenDataGrid<DailyRawWellTest>>().Instance.Count), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void TestValidationGridCountsEveryTestOfTheMonthNotOnlyItsFirstPage()
    {
        // One more than the 500 rows a page of the grid holds.
        for (var i = 0; i < 501; i++)
            Gateway.Store.Add("CentralizedDatabaseSystem", new WellTestValidation { WellName = "PG-1", WellTestName = $"Paged {i}", DateUI = new DateTime(DateTime.Today.Year, 2, 3), Status = StatusEnum.Opened });

        var page = Open("/wellallocation/welltestvalidation");
        page.WaitForAssertion(() => page.FindAll(".month-year-picker button").First(x => x.TextContent == "Feb").Click(), TimeSpan.FromSeconds(10));

        // The longer timeout leaves room for loading all 501 rows.
        page.WaitForAssertion(() => Assert.Equal(501, page.FindComponent<RadzenDataGrid<WellTestValidation>>().Instance.Count), TimeSpan.FromSeconds(30));
    }

    [Fact]
    public void ValidateOpensWithTheTestsReadings()
    {
        var day = DateTime.Today;
        Gateway.Store.Add("CentralizedDatabaseSystem", new DailyWellTest { WellName = "LA-2RD", WellTestName = "Validate test", DateUI = day, RawWellTestType = RawWellTestTypeEnum.MPFM, Status = StatusEnum.Opened });
        // Three one-hour readings, 06:00 to 09:00, belong to the same well test as the daily test
        // above.
        foreach (var hour in new[] { 6, 7, 8 })
            Gateway.Store.Add("CentralizedDatabaseSystem", new DailyRawWellTest { WellName = "LA-2RD", WellTestName = "Validate test", DateUI = day, RawWellTestType = RawWellTestTypeEnum.MPFM, TestStartTime = TimeSpan.FromHours(hour), TestEndTime = TimeSpan.FromHours(hour + 1) });
        var page = Open("/wellallocation/welltestvalidation");

        // Validate shows once the grid's read-write policy check is answered.
        page.WaitForElement("input[value='Validate test']", TimeSpan.FromSeconds(10));
        // The Validate item appears only after the policy check, so the right-click is repeated up
        // to 50 times with 200 ms between tries, about ten seconds in all. InvokeAsync runs each
        // try on the renderer's dispatcher.
        for (var tries = 0; tries < 50 && !page.FindAll(".rz-navigation-item-text").Any(x => x.TextContent.Trim() == "Validate ..."); tries++)
        {
            page.InvokeAsync(() => page.Find("input[value='Validate test']").Closest("td")!.ContextMenu());
            Thread.Sleep(200);
        }
        page.InvokeAsync(() => page.FindAll(".rz-navigation-item-text").First(x => x.TextContent.Trim() == "Validate ...").Click());

        // Each seeded reading should give one row in the dialog's grid.
        page.WaitForAssertion(() => Assert.Equal(3, page.FindAll(".rz-dialog .rz-data-row").Count), TimeSpan.FromSeconds(10));
        // The three readings cover three hours in all, which is the 03:00 the dialog's summary is
        // expected to show.
        page.WaitForAssertion(() => Assert.Contains("03:00", page.Find(".rz-dialog .ant-descriptions").TextContent));
    }
}
