/*
 * Drives the density and gas composition fault detection page against events and configurations
 * put straight into the gateway's store, then checks the rendered grids, chart series and stored
 * results. Tests seed the store first, then navigate and render App, then pick a day through the
 * page's non-global date filter so that each of the three grids loads that day's rows.
 * Acknowledgements and configuration writes go through the IScopedMediator from the test's own
 * services, and Stored reads the outcome back by Id. The Wait span bounds every asynchronous
 * assertion in the class.
 */
using AntDesign;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances;
using System.Net.Http.Json;
using FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>/Operation/densityandgascompositionfaultdetection on events posted to the gateway.</summary>
[Collection(nameof(GatewayCollection))]
public class FaultDetectionTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// Store key under which every event and configuration here is added and read back.
    /// </summary>
    private const string Service = "CentralizedDatabaseSystem";
    private const string Page = "/Operation/densityandgascompositionfaultdetection";
    /// <summary>
    /// Ten seconds bounds every WaitForAssertion, WaitForComponent and WaitForState in this class.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task TheThreeGridsOfADayAndAnAcknowledgementInEach()
    {
        // Day turns this offset into a local calendar date, so the stored Date depends on the
        // machine's zone: at UTC-10 the local time is 22:30 on 3 March, and Date becomes 3 March.
        var day = new DateTimeOffset(2025, 3, 4, 8, 30, 0, TimeSpan.Zero);
        var density = new StreamDensitometerEvent { Date = Day(day), EventTime = day, StreamDensitometerEventDetail = new() { OnlineStreamValueDifference = 3.2, ThresholdUsed = 2 } };
        var composition = new GasCompositionEvent { Date = Day(day), EventTime = day, GasCompositionEventDetail = new() { Total = 98.7 } };
        var anomaly = new GasChromatographyAnomalyEvent { Date = Day(day), EventTime = day, StartTime = day, EndTime = day.AddMinutes(5), GasChromatographyAnomalyEventDetail = new() { ComponentName = "C1_MOLPCT", ComponentValue = 81.5 } };
        // The fourth event is dated the next day; once the date filter is set it must not show,
        // which is why each grid is later expected to hold exactly one row.
        foreach (var posted in new object[] { density, composition, anomaly, new GasCompositionEvent { Date = Day(day.AddDays(1)), EventTime = day.AddDays(1), GasCompositionEventDetail = new() } })
        {
            Gateway.Store.Add(Service, posted);
        }
        Services.GetRequiredService<NavigationManager>().NavigateTo(Page);

        var app = Render<App>();
        // The date filter is looked up only after all three grids, one per event kind, have
        // rendered.
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".rz-data-grid").Count), Wait);
        // Single picks the only date filter whose IsGlobal is false and fails if there is none or
        // more than one.
        var dateFilter = app.FindComponents<SingleDateRangeFilterComponent>().Single(x => !x.Instance.IsGlobal).FindComponent<DatePicker<DateTime?>>();
        // Invoking ValueChanged on the renderer's dispatcher chooses the date without typing into
        // the picker; LocalDateTime.Date gives the same local day that Day stored.
        await app.InvokeAsync(() => dateFilter.Instance.ValueChanged.InvokeAsync(day.LocalDateTime.Date));

        // Assert.Collection follows the grids' order in the markup (density, composition,
        // anomaly), and Assert.Single in each grid fails while the next-day event is still listed.
        app.WaitForAssertion(() => Assert.Collection(app.FindAll(".rz-data-grid").Select(grid => Assert.Single(grid.QuerySelectorAll("tbody tr.rz-data-row")).TextContent),
            row => Assert.Contains("3.2", row), row => Assert.Contains("98.7", row), row => Assert.Contains("C1_MOLPCT", row)), Wait);
        var mediator = Services.GetRequiredService<IScopedMediator>();
        await mediator.SendAsync(new AcknowledgeStreamDensitometerEventCommand { StreamDensitometerEvent = density });
        await mediator.SendAsync(new AcknowledgeGasCompositionEventCommand { GasCompositionEvent = composition });
        await mediator.SendAsync(new AcknowledgeGasChromatographyAnomalyEventCommand { GasChromatographyAnomalyEvent = anomaly });
        // Stored re-reads each event from the store by Id, so these checks see what the commands
        // persisted rather than the objects that were sent.
        Assert.Equal(AcknowledgementStatus.Acknowledged, Stored(density).AcknowledgementStatus);
        Assert.Equal(AcknowledgementStatus.Acknowledged, Stored(composition).AcknowledgementStatus);
        Assert.Equal(Gateway.User.Identity!.Name, Stored(anomaly).Acknowledgement.AcknowledgedBy);
    }

    [Fact]
    public void SavedConfigurationIsShownOnReopening()
    {
        // No events are seeded here; only the configuration dialog is used.
        Services.GetRequiredService<NavigationManager>().NavigateTo(Page);
        var app = Render<App>();

        OpenConfiguration(app);
        // Each input and form is found and triggered in one turn of the renderer: the page behind may render the dialog again in between.
        app.InvokeAsync(() => app.Find(Threshold).Change(7.5));
        app.InvokeAsync(() => app.Find(".rz-dialog form").Submit());
        // The dialog closing shows that the submit has gone through before it is opened again.
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".rz-dialog")), Wait);

        OpenConfiguration(app);
        // The value attribute reads 7.5 only after the reopened dialog has loaded the saved
        // configuration.
        app.WaitForAssertion(() => Assert.Equal("7.5", app.Find(Threshold).GetAttribute("value")), Wait);
        // Saving again updates the stored configuration rather than adding another.
        app.InvokeAsync(() => app.Find(Threshold).Change(9));
        app.InvokeAsync(() => app.Find(".rz-dialog form").Submit());
        // The wait retries until the store's single configuration holds 9; a second stored
        // configuration makes Assert.Single fail.
        app.WaitForAssertion(() => Assert.Equal(9, Assert.Single(Gateway.Store.All<FaultDetectionUserConfiguration>(Service)).FaultDetectionSetting.ThresholdValueForRunningStreamCheck), Wait);
    }

    [Fact]
    public async Task ConfigurationSavedAfterItWasReadIsReadBackAsSaved()
    {
        var mediator = Services.GetRequiredService<IScopedMediator>();
        Task<Result<FaultDetectionUserConfiguration>> Read() => mediator.SendAsync(new FaultDetectionUserConfigurationQuery());
        // When no configuration exists yet, one is created first, so the read below has an Id to
        // save under.
        if ((await Read()).Data is null)
        {
            await mediator.SendAsync(new FaultDetectionUserConfigurationUpsertCommand { Configuration = new() { FaultDetectionSetting = new() } });
        }
        // Read (and so cached), then saved as another instance, as a second client would.
        var read = (await Read()).Data;
        // Adding 1 always gives a value different from the one read, e.g. 7.5 becomes 8.5.
        var threshold = read.FaultDetectionSetting.ThresholdValueForRunningStreamCheck + 1;

        await mediator.SendAsync(new FaultDetectionUserConfigurationUpsertCommand { Configuration = new() { Id = read.Id, FaultDetectionSetting = new() { ThresholdValueForRunningStreamCheck = threshold } } });

        // A copy kept from the earlier read would still give the old threshold here.
        Assert.Equal(threshold, (await Read()).Data.FaultDetectionSetting.ThresholdValueForRunningStreamCheck);
    }

    [Fact]
    public async Task DensitometerChartShowsTheReadingsPostedToTheHistorian()
    {
        // The browser's answer for the chart's size.
        JSInterop.Setup<Radzen.Blazor.Rendering.Rect>("Radzen.createChart", _ => true).SetResult(new Radzen.Blazor.Rendering.Rect { Width = 800, Height = 300 });
        // Midday UTC on 3 February keeps the event and the readings on the same local day in most
        // zones.
        var time = new DateTimeOffset(2024, 2, 3, 10, 0, 0, TimeSpan.Zero);
        Gateway.Store.Add(Service, new StreamDensitometerEvent { Date = Day(time), EventTime = time, StreamDensitometerEventDetail = new() });
        // The readings are posted over HTTP with the fixture's bearer token; they lie 5 minutes
        // before, 5 minutes after and 30 minutes after the event, with the values 41.5, 42.5 and
        // 99.
        using var http = Gateway.SignedInClient();
        (await http.PostAsJsonAsync("centralizeddatabasesystem/api/Uniformance/Readings", new[] { (-5, 41.5), (5, 42.5), (30, 99) }
            .Select(x => new { TagName = "FI2611", Timestamp = time.AddMinutes(x.Item1), Value = x.Item2 }))).EnsureSuccessStatusCode();
        Services.GetRequiredService<NavigationManager>().NavigateTo(Page);
        var app = Render<App>();
        app.WaitForAssertion(() => Assert.Equal(3, app.FindAll(".rz-data-grid").Count), Wait);
        var dateFilter = app.FindComponents<SingleDateRangeFilterComponent>().Single(x => !x.Instance.IsGlobal).FindComponent<DatePicker<DateTime?>>();
        await app.InvokeAsync(() => dateFilter.Instance.ValueChanged.InvokeAsync(time.LocalDateTime.Date));
        // Only the density event exists for that day, so the page shows one data row across all
        // grids.
        app.WaitForAssertion(() => Assert.Single(app.FindAll("tbody tr.rz-data-row")), Wait);

        // Reuses the grid's context-menu helper with this class's ten-second wait.
        DailyRecordTests.Menu(app, "Chart ...", Wait);

        // The dialog's progress bar is hidden once loading has ended; the series are read only
        // after that.
        app.WaitForAssertion(() => Assert.True(app.Find(".rz-dialog progress").HasAttribute("hidden")), Wait);
        var trainA = app.FindComponents<Radzen.Blazor.RadzenLineSeries<UniformanceData>>().First(x => x.Instance.Title == "Train A").Instance;
        // Only the two readings within 5 minutes of the event are plotted; the reading at +30
        // minutes with the value 99 is left out.
        Assert.Equal([41.5, 42.5], trainA.Data.Select(x => x.Value));
    }

    /// <summary>
    /// Selector for the threshold input in the configuration dialog.
    /// </summary>
    private const string Threshold = ".rz-dialog input[name=ThresholdValueForRunningStreamCheck]";

    private static void OpenConfiguration(IRenderedComponent<App> app)
    {
        // Single fails while no button, or more than one, contains Configuration, so the click is
        // retried until the page shows it.
        app.WaitForAssertion(() => app.FindAll("button").Single(x => x.TextContent.Contains("Configuration")).Click(), Wait);
        // The dialog renders as it opens and again once it has loaded the saved configuration; a
        // value typed before that is replaced.
        var dialog = app.WaitForComponent<FaultDetectionConfigurationDialog>(Wait);
        dialog.WaitForState(() => dialog.RenderCount > 1, Wait);
    }

    /// <summary>
    /// dynamic reads Id from any event or configuration type at run time, and Equals compares the
    /// boxed Ids by value; Single fails if the Id is absent or stored twice.
    /// </summary>
    private T Stored<T>(T posted) where T : class
        => Gateway.Store.All<T>(Service).Single(x => Equals(((dynamic)x).Id, ((dynamic)posted).Id));

    /// <summary>
    /// The local date of the offset, as Date; the date filter is set from the same LocalDateTime.
    /// </summary>
    private static Date Day(DateTimeOffset time) => new(time.LocalDateTime.Year, time.LocalDateTime.Month, time.LocalDateTime.Day);
}
