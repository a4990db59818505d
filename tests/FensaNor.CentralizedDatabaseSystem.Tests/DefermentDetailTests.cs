/*
 * Drives the gas and oil deferment pages through the program's full router under bUnit and checks
 * the results in the gateway's store. The generic RunAsync walks one record through the page: it
 * opens Add from the grid's context menu and fills the dialog by input name. It picks the
 * drop-downs through ChooseAsync and sets both date pickers, then polls the unit service until the
 * record appears. It then edits, filters, and deletes that record. The record is found by its No
 * field, which is set to the page name, so the gas and oil runs do not see each other's rows.
 * OpenMenu right-clicks until the wanted menu item renders, and WaitForAsync polls the service;
 * together they absorb the delay between UI actions and stored data. The pager test seeds rows
 * directly into the store and removes them afterwards.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// The gas and oil deferment detail pages, opened through the router: a deferment is added with
/// its causes and downtime, edited and closed, found by its start date, and deleted.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class DefermentDetailTests : ProgramContext
{
    /// <summary>
    /// Passes the shared fixture to ProgramContext, which builds the program's services and sign-in
    /// around it.
    /// </summary>
    public DefermentDetailTests(GatewayFixture gateway) : base(gateway)
    {
    }

    /// <summary>
    /// The page name is both the route segment and the No value that FindAsync later matches.
    /// </summary>
    [Fact]
    public Task GasDefermentIsAddedEditedClosedFilteredByDateAndDeleted() => RunAsync<GasDefermentDetail>("GasDefermentDetail");

    [Fact]
    public Task OilDefermentIsAddedEditedClosedFilteredByDateAndDeleted() => RunAsync<OilDefermentDetail>("OilDefermentDetail");

    [Fact]
    public void GasDefermentPagerCountsEveryRowNotOnlyThoseOfThePage()
    {
        // One more than the grid's page of 60.
        var rows = Enumerable.Range(0, 61).Select(i => new GasDefermentDetail { No = "Pager", StartDate = new DateTimeOffset(2003, 1, 1, 0, 0, 0, TimeSpan.Zero).AddDays(i) }).ToList();
        // The rows go straight into the store, skipping the dialog, so that 61 can be seeded
        // quickly.
        rows.ForEach(row => Gateway.Store.Add("CentralizedDatabaseSystem", row));
        try
        {
            Services.GetRequiredService<NavigationManager>().NavigateTo("/Deferment/GasDefermentDetail");
            var app = Render<App>();
            // Count must equal 61, the server's total, rather than the 60 rows of the first page.
            app.WaitForAssertion(() => Assert.Equal(61, app.FindComponent<RadzenDataGrid<GasDefermentDetail>>().Instance.Count), TimeSpan.FromSeconds(30));
        }
        finally
        {
            // Removed in finally so that the rows, which live in the shared store, do not show up
            // in later tests' grids even if the assertion failed.
            rows.ForEach(row => Gateway.Store.List("CentralizedDatabaseSystem", typeof(GasDefermentDetail)).Remove(row.Id));
        }
    }

    // The oil grid's advanced column filters make each of its renders slow under bUnit.
    private static readonly TimeSpan settle = TimeSpan.FromSeconds(10);

    private async Task RunAsync<T>(string page) where T : class
    {
        // T is only constrained to class, so the record's fields are read through dynamic below.
        var records = Services.GetRequiredService<IUnitGenericService<T, ICentralizedDatabaseSystemUnitOfWork>>();
        // Loads the whole collection and returns the first record whose No equals the page name,
        // or null when there is none; the delete step relies on that null.
        async Task<dynamic> FindAsync() => (await records.Get().ToCollectionAsync()).FirstOrDefault(x => ((dynamic)x).No == page);
        Services.GetRequiredService<NavigationManager>().NavigateTo("/Deferment/" + page);
        var app = Render<App>();

        // The selector matches either the empty-grid message or a first data cell, so the
        // right-click works whether or not the grid already holds rows.
        OpenMenu(app, ".no-record-to-display, .rz-data-row td", "Add");
        var start = new DateTime(2003, 5, 10, 6, 0, 0);
        app.WaitForElement(".rz-dialog form", settle);
        // Each pair is an input's name attribute and the text typed into it; numbers are entered
        // as strings, as a user would type them.
        foreach (var (name, value) in new[] { ("No", page), ("DefermentDetailReporting", "Daily"), ("DefermentDetailField", "Layang"), ("DefermentDetailFacility", "LYA"), ("CumulativeVolume", "12"), ("AnnualizedLoss", "3"), ("HLCapacity", "1"), ("LYCapacity", "2"), ("BUCapacity", "3"), ("HL_Loss_MMscfd", "0.1"), ("LY_Loss_MMscfd", "0.2"), ("BU_Loss_MMscfd", "0.3") })
        {
            app.Find($".rz-dialog form input[name={name}]").Change(value);
        }
        app.Find(".rz-dialog form textarea[name=ProblemStatementRemark]").Change("Compressor trip");
        // The arguments follow the order of the dialog's drop-downs: downtime category, primary
        // cause, secondary cause, downtime type, status.
        await ChooseAsync(app, "UPD", "Well", "W-1", "UPD 1", "Open");
        var pickers = app.FindComponents<AntDesign.DatePicker<DateTime>>();
        // Both the bound value and the OnChange callback are raised, so any dialog logic hung on
        // either of them runs; the first picker is the start.
        await app.InvokeAsync(() => pickers[0].Instance.ValueChanged.InvokeAsync(start));
        await app.InvokeAsync(() => pickers[0].Instance.OnChange.InvokeAsync(new AntDesign.DateTimeChangedEventArgs { Date = start }));
        // The second picker is set 36 hours after the start.
        await app.InvokeAsync(() => pickers[1].Instance.ValueChanged.InvokeAsync(start.AddHours(36)));
        await app.InvokeAsync(() => pickers[1].Instance.OnChange.InvokeAsync(new AntDesign.DateTimeChangedEventArgs { Date = start.AddHours(36) }));
        app.Find(".rz-dialog form").Submit();
        dynamic added = null;
        await WaitForAsync(async () => (added = await FindAsync()) != null);
        // The strings chosen in the dialog come back as enum members, for example "UPD 1" as UPD1.
        Assert.Equal((DefermentDetailDowntimeCategory.UPD, DefermentDetailPrimaryCause.Well, DefermentDetailSecondaryCause.W1, DefermentDetailDowntimeType.UPD1, DefermentDetailStatus.Open),
            ((DefermentDetailDowntimeCategory)added.DowntimeCategory, (DefermentDetailPrimaryCause)added.PrimaryCause, (DefermentDetailSecondaryCause)added.SecondaryCause, (DefermentDetailDowntimeType)added.DowntimeType, (DefermentDetailStatus)added.Status));
        // DurationDay is the 36 hours between the two pickers divided by 24, giving 1.5.
        Assert.Equal((start, "2003", 31, 1.5), ((DateTime)added.StartDateUI, (string)added.Year, (int)added.TotalDays, (double)added.DurationDay));

        // Edit: the remark and the status.
        app.WaitForAssertion(() => Assert.Contains("Compressor trip", app.Find(".rz-data-grid").TextContent), settle);
        OpenMenu(app, ".rz-data-row td", "Edit ...");
        app.WaitForElement(".rz-dialog form textarea[name=ProblemStatementRemark]", settle).Change("Compressor trip, restarted");
        // Only status is passed; ChooseAsync skips the null drop-downs, so the other selections
        // are left as they were.
        await ChooseAsync(app, status: "Closed");
        app.Find(".rz-dialog form").Submit();
        await WaitForAsync(async () => (await FindAsync())?.Status == DefermentDetailStatus.Closed);
        Assert.Equal("Compressor trip, restarted", (await FindAsync()).ProblemStatement_Remark);

        // The status filter, then the start date column's filter.
        app.WaitForAssertion(() => Assert.Contains("restarted", app.Find(".rz-data-grid").TextContent), settle);
        // The first string drop-down in the app is the grid's status filter; "Open" must now hide
        // the closed record and empty the grid.
        await app.InvokeAsync(() => app.FindComponent<RadzenDropDown<string>>().Instance.ValueChanged.InvokeAsync("Open"));
        app.WaitForElement(".no-record-to-display", settle);
        await app.InvokeAsync(() => app.FindComponent<RadzenDropDown<string>>().Instance.ValueChanged.InvokeAsync("Closed"));
        app.WaitForAssertion(() => Assert.Contains("restarted", app.Find(".rz-data-grid").TextContent), settle);
        // The filter operator is set once here, and the second filter step below only changes the
        // value.
        var startColumn = app.FindComponents<RadzenDataGridColumn<T>>().First(x => x.Instance.Property == "StartDate").Instance;
        await app.InvokeAsync(async () =>
        {
            startColumn.SetFilterOperator(FilterOperator.GreaterThan);
            await startColumn.SetFilterValueAsync(start.AddDays(1));
            // Reload makes the grid query again with the new column filter; without it the rows
            // shown would not change.
            await app.FindComponent<RadzenDataGrid<T>>().Instance.Reload();
        });
        // The record starts one day before the filter's "greater than" date, so the grid must be
        // empty.
        app.WaitForElement(".no-record-to-display", settle);
        await app.InvokeAsync(async () =>
        {
            // A date one day before the start lets the record through again.
            await startColumn.SetFilterValueAsync(start.AddDays(-1));
            await app.FindComponent<RadzenDataGrid<T>>().Instance.Reload();
        });
        app.WaitForAssertion(() => Assert.Contains("restarted", app.Find(".rz-data-grid").TextContent), settle);

        // Delete, after the confirmation.
        OpenMenu(app, ".rz-data-row td", "Delete ...");
        app.WaitForElement(".rz-dialog button", settle);
        // Clicking the confirmation's "Yes" button is what triggers the delete.
        await app.InvokeAsync(() => app.FindAll(".rz-dialog button").First(x => x.TextContent.Contains("Yes")).Click());
        await WaitForAsync(async () => await FindAsync() == null);
    }

    /// <summary>
    /// The dialog's drop-downs: downtime category, primary cause, secondary cause, downtime type, status.
    /// </summary>
    private static async Task ChooseAsync(IRenderedComponent<App> app, string category = null, string primary = null, string secondary = null, string type = null, string status = null)
    {
        // Both the gas and the oil pages' dialogs are looked up as OilDefermentDetailDialog, and
        // the order of its drop-downs must match the order of values.
        var dropDowns = app.FindComponent<OilDefermentDetailDialog>().FindComponents<RadzenDropDown<string>>();
        string[] values = [category, primary, secondary, type, status];
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] != null)
            {
                // The lambda captures the loop variable i, which is safe only because each call is
                // awaited before i moves on.
                await app.InvokeAsync(() => dropDowns[i].Instance.ValueChanged.InvokeAsync(values[i]));
            }
        }
    }

    private static void OpenMenu(IRenderedComponent<App> app, string target, string item)
    {
        // The first page of a run waits for sign-in; Add, Edit and Delete show once the grid's
        // read-write policy check is done.
        app.WaitForElement(target, TimeSpan.FromSeconds(30));
        // At most 150 right-clicks 200 ms apart, about 30 seconds in all; if the item never shows,
        // First below throws and the test fails.
        for (var tries = 0; tries < 150 && !app.FindAll(".rz-navigation-item-text").Any(x => x.TextContent.Trim() == item); tries++)
        {
            // Awaited: on the oil page (advanced column filters) each right-click re-renders every
            // header's filter popup, and clicks queued faster than that never let the page settle.
            app.Find(target).ContextMenuAsync(new()).Wait();
            Thread.Sleep(200);
        }
        app.InvokeAsync(() => app.FindAll(".rz-navigation-item-text").First(x => x.TextContent.Trim() == item).Click());
    }

    private static async Task WaitForAsync(Func<Task<bool>> condition)
    {
        // Up to 50 checks 100 ms apart, about five seconds; the final assertion evaluates the
        // condition once more so that a timeout fails the test.
        for (var i = 0; i < 50 && !await condition(); i++)
        {
            await Task.Delay(100);
        }
        Assert.True(await condition());
    }
}
