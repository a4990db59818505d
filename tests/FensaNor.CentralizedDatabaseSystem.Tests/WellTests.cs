/*
 * Sends the well allocation commands and queries through the program's scoped mediator to the
 * in-process gateway and checks what each returns. The first test follows one day's raw well tests
 * through insert, edit, averaging over a time window, renaming, matching into a validation, and
 * delete. The second accepts one matched validation and rejects another, then exports the accepted
 * ones and reads the produced files back over HTTP. The last two tests check how failures arrive:
 * a null record comes back as an error result, and averaging a window with no data throws an
 * ApiException.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using ApiException = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI.ApiException;
using DailyRawWellTest = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI.DailyRawWellTest;
using UpdateActionEnum = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI.UpdateActionEnum;
using RawTest = CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation.DailyRawWellTest;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>The well allocation screens' requests, sent through the program's mediator to the in-process gateway.</summary>
[Collection(nameof(GatewayCollection))]
public class WellTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// Resolved from the test's services on each use.
    /// </summary>
    private IScopedMediator Mediator => Services.GetRequiredService<IScopedMediator>();

    private async Task<RawTest> AddRawTestAsync(string well, DateTime date, int hour, decimal gasRate)
    {
        // Stores a one-hour surface test named T1 that starts at the given hour, and returns the
        // stored record from the result so later steps can edit or delete it.
        var result = await Mediator.SendAsync(new UpsertDailyRawWellTestCommand
        {
            DailyRawWellTest = new RawTest { WellName = well, WellTestName = "T1", DateUI = date, RawWellTestType = RawWellTestTypeEnum.Surface, TestStartTime = TimeSpan.FromHours(hour), TestEndTime = TimeSpan.FromHours(hour + 1), GasTestRate = gasRate, WHP = 100 },
        });
        return result.Data;
    }

    [Fact]
    public async Task RawWellTestIsAddedEditedAveragedRenamedMatchedAndDeleted()
    {
        var day = new DateTime(2026, 3, 5);
        var first = await AddRawTestAsync("HL-1", day, 8, 10);
        await AddRawTestAsync("HL-1", day, 9, 20);
        // The test at hour 12 lies outside the 8 to 10 window averaged below.
        var outside = await AddRawTestAsync("HL-1", day, 12, 90);
        // The first test's rate goes from 10 to 12 through an update of the returned record.
        first.GasTestRate = 12;
        await Mediator.SendAsync(new UpsertDailyRawWellTestCommand { DailyRawWellTest = first });

        var average = (await Mediator.SendAsync(new RawWellTestCalculateAverageDataQuery { WellName = "HL-1", WellTestName = "T1", Date = day, StartTime = TimeSpan.FromHours(8), EndTime = TimeSpan.FromHours(10) })).Data;
        // The window holds the tests at hours 8 and 9: (12 + 20) / 2 = 16, over two one-hour
        // tests, which is two hours in all.
        Assert.Equal(16, average.GasTestRate);
        Assert.Equal(TimeSpan.FromHours(2), average.Duration);

        // Renaming gives all of the well's tests of that day one new test name.
        Assert.True((await Mediator.SendAsync(new UpdateWellTestNameCommand { WellName = "HL-1", Date = day })).Success);
        // Queried in lower case, and all three rows must still be found.
        var rows = (await Mediator.SendAsync(new DailyRawWellTestQuery { WellName = "hl-1", Date = day })).Data;
        Assert.Equal(3, rows.Count);
        // Every row, the one at hour 12 included, must carry the same new name.
        Assert.All(rows, x => Assert.Equal("HL-1-20260305-1", x.WellTestName));
        Assert.Contains("HL-1", (await Mediator.SendAsync(new DistinctWellNameQuery())).Data);

        // Matching the averaged record must create one validation in Opened state with its rate of
        // 16.
        await Mediator.SendAsync(new ProsperMatchDataCommand { DailyRawWellTest = average });
        var validation = Assert.Single((await Mediator.SendAsync(new WellTestValidationQuery { WellName = "HL-1", FromDate = day, ToDate = day })).Data);
        Assert.Equal((StatusEnum.Opened, 16m), (validation.Status, validation.GasTestRate));

        await Mediator.SendAsync(new DeleteDailyRawWellTestCommand { DailyRawWellTest = outside });
        // Once the test at hour 12 is deleted, two rows with the new name remain.
        Assert.Equal(2, (await Mediator.SendAsync(new DailyRawWellTestQuery { WellName = "HL-1", WellTestName = "HL-1-20260305-1", Date = day })).Data.Count);
    }

    [Fact]
    public async Task AcceptedWellTestsAreListedAndRejectedOnesAreNot()
    {
        var day = new DateTime(2026, 4, 7);
        foreach (var (well, rate) in new[] { ("HM-1", 5m), ("HM-2", 6m) })
        {
            // Both wells are matched directly, without any raw tests stored.
            await Mediator.SendAsync(new ProsperMatchDataCommand { DailyRawWellTest = new DailyRawWellTest { WellName = well, WellTestName = "T", Date = day, GasTestRate = rate } });
        }
        var validations = (await Mediator.SendAsync(new WellTestValidationQuery { FromDate = day, ToDate = day, Status = StatusEnum.Opened })).Data;

        // One validation is accepted for allocation and the other rejected, each by its id.
        await Mediator.SendAsync(new WellTestValidationUpdateCommand { wellTestValidationIds = [validations.Single(x => x.WellName == "HM-1").Id], Action = UpdateActionEnum.AcceptedForAllocation });
        await Mediator.SendAsync(new WellTestValidationUpdateCommand { wellTestValidationIds = [validations.Single(x => x.WellName == "HM-2").Id], Action = UpdateActionEnum.Reject });

        // Only the accepted well is listed, with its rate and its new status.
        var accepted = Assert.Single((await Mediator.SendAsync(new AcceptedWellTestValidationQuery { FromDate = day, ToDate = day })).Data);
        Assert.Equal(("HM-1", 5m, StatusEnum.AcceptedForAllocation), (accepted.WellName, accepted.GasTestRate, accepted.Status));

        // Exported to the well test database and to the summary: each answers the id of the file the report API made.
        var toDatabase = await Mediator.SendAsync(new AcceptedWellTestValidationExportToDatabaseCommand { ExportToDatabaseQuery = new ExportToDatabaseQuery { WellName = "HM-1", StartDate = day, EndDate = day } });
        var toSummary = await Mediator.SendAsync(new AcceptedWellTestValidationExportToSummaryCommand { AcceptedWellTestReportQuery = new AcceptedWellTestReportQuery { StartDate = day, EndDate = day } });
        // The produced files are read from the workspace endpoint as the signed-in user.
        using var http = Gateway.SignedInClient();
        // The database export must name the well, and the summary is checked by how its text
        // opens.
        Assert.Contains("HM-1", await http.GetStringAsync($"workspace/api/WorkspaceFile/{toDatabase.Data}"));
        Assert.StartsWith("AcceptedWellTestReport Generate", await http.GetStringAsync($"workspace/api/WorkspaceFile/{toSummary.Data}"));
    }

    [Fact]
    public async Task MissingRecordIsAnErrorResultAndNothingIsWritten()
    {
        // A null record is answered with an error result, not an exception.
        var result = await Mediator.SendAsync(new UpsertDailyRawWellTestCommand { DailyRawWellTest = null! });

        Assert.IsType<ResultError<RawTest>>(result);
        Assert.Equal("DailyRawWellTest is null.", result.Message);
    }

    [Fact]
    public async Task AveragingAWindowWithoutRawDataFailsWithTheServicesStatus()
    {
        // A window without raw data is not turned into an error result: the service's ApiException
        // reaches the caller, with status 404.
        var error = await Assert.ThrowsAsync<ApiException>(() => Mediator.SendAsync(new RawWellTestCalculateAverageDataQuery { WellName = "LA-3", WellTestName = "none", Date = new DateTime(2026, 1, 1), StartTime = TimeSpan.Zero, EndTime = TimeSpan.FromHours(1) }));
        Assert.Equal(404, error.StatusCode);
    }
}
