/*
 * Checks the condensate escape page, and the mediator's condensate metering commands and query,
 * against events put straight into the gateway store. Event builds a 25-minute event for a given
 * start. The tests render the routed App, narrow the grid with the non-global date filter, and
 * send update, reject or acknowledge commands. Results are read back through Stored, and page
 * waits share the ten-second limit.
 */
using AntDesign;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>/Operation/condensateescape on condensate escape events posted to the gateway.</summary>
[Collection(nameof(GatewayCollection))]
public class CondensateEscapeTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// The store key every event here is added under and read from.
    /// </summary>
    private const string Service = "CentralizedDatabaseSystem";
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task DashboardCountsGridOfADayUpdateAcknowledgeAndRejectWithRemark()
    {
        var today = Event(DateTimeOffset.Now);
        // Both events start unacknowledged; the one from a year ago falls outside today, this
        // month and this year.
        var lastYear = Event(DateTimeOffset.Now.AddYears(-1));
        Gateway.Store.Add(Service, today);
        Gateway.Store.Add(Service, lastYear);
        Services.GetRequiredService<NavigationManager>().NavigateTo("/Operation/condensateescape");

        var app = Render<App>();

        // Today, month to date, year to date, pending acknowledgement.
        app.WaitForAssertion(() => Assert.Equal(["1", "1", "1", "2"], app.FindAll(".ant-statistic-content-value-int").Select(x => x.TextContent.Trim())), Wait);
        // Before any date is chosen, both events are in the grid.
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("tbody tr.rz-data-row").Count), Wait);
        // The page has a global date filter and a grid one; the grid's is the one not marked
        // IsGlobal. Its DatePicker is driven through ValueChanged on the dispatcher.
        var dateFilter = app.FindComponents<SingleDateRangeFilterComponent>().Single(x => !x.Instance.IsGlobal).FindComponent<DatePicker<DateTime?>>();
        await app.InvokeAsync(() => dateFilter.Instance.ValueChanged.InvokeAsync(lastYear.StartTime.Date));
        // The single remaining row shows the start time to the minute.
        app.WaitForAssertion(() => Assert.Contains(lastYear.StartTime.ToString("yyyy-MM-dd HH:mm"), Assert.Single(app.FindAll("tbody tr.rz-data-row")).TextContent), Wait);

        // The grid's menu and the chart dialog send these commands (see the closing note on why
        // this test does not click through them).
        var mediator = Services.GetRequiredService<IScopedMediator>();
        // The flag is set on the local object, which the update command then carries.
        lastYear.IsGenuine = true;
        await mediator.SendAsync(new UpdateCondensateMeteringEventCommand { CondensateMeteringEvent = lastYear });
        // The stored remark is the reason prefixed with "Rejected: ", as asserted below.
        await mediator.SendAsync(new RejectCondensateMeteringEventCommand { CondensateMeteringEvent = lastYear, RejectReason = "Meter drift" });
        await mediator.SendAsync(new AcknowledgeCondensateMeteringEventCommand { CondensateMeteringEvent = today });

        Assert.True(Stored(lastYear).IsGenuine);
        Assert.Equal(AcknowledgementStatus.Rejected, Stored(lastYear).Acknowledgement);
        Assert.Equal("Rejected: Meter drift", Stored(lastYear).AcknowledgementInfo.Remark);
        Assert.Equal(AcknowledgementStatus.Acknowledged, Stored(today).Acknowledgement);
        // The acknowledging user recorded is the gateway's signed-in identity.
        Assert.Equal(Gateway.User.Identity!.Name, Stored(today).AcknowledgementInfo.AcknowledgedBy);
        // Filtering to today's date reloads the grid, so the acknowledged badge can show.
        await app.InvokeAsync(() => dateFilter.Instance.ValueChanged.InvokeAsync(today.StartTime.Date));
        app.WaitForAssertion(() => Assert.Contains("Acknowledged", app.Find("tbody tr.rz-data-row .badge-success").TextContent), Wait);
    }

    [Fact]
    public async Task AcknowledgementColumnFilterMatchesEitherChosenStatus()
    {
        // A fixed day in 2020, so the query's one-day range finds only these two events.
        var day = new DateTimeOffset(2020, 1, 2, 9, 0, 0, TimeSpan.Zero);
        foreach (var status in new[] { AcknowledgementStatus.Acknowledged, AcknowledgementStatus.Rejected })
        {
            var posted = Event(day);
            posted.Acknowledgement = status;
            Gateway.Store.Add(Service, posted);
        }
        var mediator = Services.GetRequiredService<IScopedMediator>();

        // A filter on Acknowledgement that ORs an Equals on the first status with an optional
        // Equals on the second, over the single day.
        Task<Result<ICollection<CondensateMeteringEvent>>> Query(AcknowledgementStatus first, AcknowledgementStatus? second) => mediator.SendAsync(new CondensateMeteringEventQuery
        {
            FromDate = day.Date,
            ToDate = day.Date,
            FilterDescriptors = [new Radzen.FilterDescriptor { Property = "Acknowledgement", FilterValue = first, FilterOperator = Radzen.FilterOperator.Equals, SecondFilterValue = second, SecondFilterOperator = Radzen.FilterOperator.Equals, LogicalFilterOperator = Radzen.LogicalFilterOperator.Or }],
        });

        // With no second status, only the Rejected event matches.
        Assert.Equal(AcknowledgementStatus.Rejected, Assert.Single((await Query(AcknowledgementStatus.Rejected, null)).Data).Acknowledgement);
        // Rejected or Acknowledged matches both.
        Assert.Equal(2, (await Query(AcknowledgementStatus.Rejected, AcknowledgementStatus.Acknowledged)).Data.Count);
    }

    [Fact]
    public async Task RowMenuAcknowledgesAnEventForAUserWithTheWritePermission()
    {
        // The DateTime has no offset, so the local one is taken, and the grid is expected to show
        // 2021-05-06 07:00.
        var posted = Event(new DateTimeOffset(new DateTime(2021, 5, 6, 7, 0, 0)));
        Gateway.Store.Add(Service, posted);
        Services.GetRequiredService<NavigationManager>().NavigateTo("/Operation/condensateescape");
        var app = Render<App>();
        // The grid's first load is awaited before the filter changes.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll("tbody tr.rz-data-row")), Wait);
        var dateFilter = app.FindComponents<SingleDateRangeFilterComponent>().Single(x => !x.Instance.IsGlobal).FindComponent<DatePicker<DateTime?>>();
        await app.InvokeAsync(() => dateFilter.Instance.ValueChanged.InvokeAsync(posted.StartTime.Date));
        app.WaitForAssertion(() => Assert.Contains("2021-05-06 07:00", Assert.Single(app.FindAll("tbody tr.rz-data-row")).TextContent), Wait);

        // Opens the first cell's menu once and clicks Acknowledge ... when it shows.
        DailyRecordTests.Menu(app, "Acknowledge ...", Wait);
        // Clicking inside WaitForAssertion retries until the confirmation dialog's Yes button
        // exists.
        app.WaitForAssertion(() => app.FindAll(".rz-dialog button").First(x => x.TextContent.Contains("Yes")).Click(), Wait);

        app.WaitForAssertion(() => Assert.Contains("Acknowledged", app.Find("tbody tr.rz-data-row .badge-success").TextContent), Wait);
        // The store, not just the badge, must hold the new status.
        Assert.Equal(AcknowledgementStatus.Acknowledged, Stored(posted).Acknowledgement);
    }

    /// <summary>
    /// Reads the current stored copy by Id, so changes made through the page or the commands show
    /// up.
    /// </summary>
    private CondensateMeteringEvent Stored(CondensateMeteringEvent posted)
        => Gateway.Store.All<CondensateMeteringEvent>(Service).Single(x => x.Id == posted.Id);

    /// <summary>
    /// Date is the start's calendar day; the end time and the duration are both 25 minutes from the
    /// start.
    /// </summary>
    private static CondensateMeteringEvent Event(DateTimeOffset start) => new()
    {
        Date = new Date(start.Year, start.Month, start.Day),
        StartTime = start,
        EndTime = start.AddMinutes(25),
        Duration = TimeSpan.FromMinutes(25),
        FI3200_CU_MASS_Diff = 12.5,
        Acknowledgement = AcknowledgementStatus.None,
    };
}
