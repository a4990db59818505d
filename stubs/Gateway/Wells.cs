// Stand-in for the central database service's well test REST API, with plain stand-ins for Prosper and the Uniformance historian, at /centralizeddatabasesystem/api; it computes from the CentralizedDatabaseSystem OData store.
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.ConnectedServices.CentralizedDatabaseSystemODataService;
using Api = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI;

namespace Gateway;

public static class WellEndpoints
{
    const string Service = "CentralizedDatabaseSystem";

    static readonly Api.Task Completed = new() { Status = Api.TaskStatus.RanToCompletion, IsCompletedSuccessfully = true };

    /// <summary>Maps the well test calls CentralizedDatabaseSystemAPIClient makes (the daily HIP fiscal metering
    /// report actions come with that report). Prosper's match takes the posted test into validation with the
    /// model's rates equal to the tested ones; its update answers for an accepted test the store holds. The
    /// historian answers the readings posted to it (at Uniformance/Readings) of the tag within the window asked.</summary>
    public static void MapWells(this WebApplication app)
    {
        var group = app.MapGroup("/centralizeddatabasesystem/api").RequireAuthorization();

        group.MapGet("WellTestValidationData/CalculateWellTestAverageData", (string wellName, string wellTestName, DateTime date, TimeSpan startTime, TimeSpan endTime, RawWellTestTypeEnum? rawWellTestType, ODataStore store) =>
        {
            var rows = store.All<DailyRawWellTest>(Service)
                .Where(x => string.Equals(x.WellName, wellName, StringComparison.OrdinalIgnoreCase) && x.WellTestName == wellTestName
                    && x.DateUI == date.Date && !x.IsExcludedValidation && x.TestStartTime >= startTime && x.TestEndTime <= endTime
                    && (rawWellTestType == null || x.RawWellTestType == rawWellTestType))
                .ToList();
            if (rows.Count == 0) return Results.NotFound();
            return Results.Ok(new Api.DailyRawWellTest
            {
                WellName = rows[0].WellName, WellTestName = wellTestName, Date = new DateTimeOffset(date.Date, TimeSpan.Zero),
                TestStartTime = startTime, TestEndTime = endTime, Duration = endTime - startTime,
                Choke = rows.Average(x => x.Choke), Whp = rows.Average(x => x.WHP), Wht = rows.Average(x => x.WHT),
                GasTestRate = rows.Average(x => x.GasTestRate), CondyTestRate = rows.Average(x => x.CondyTestRate),
                ProduceWater = rows.Average(x => x.ProduceWater), WaterCut = rows.Average(x => x.WaterCut),
                Cgr = rows.Average(x => x.CGR), Wgr = rows.Average(x => x.WGR),
                FlowlinePressure = rows.Average(x => x.FlowlinePressure), FlowlineTemperature = rows.Average(x => x.FlowlineTemperature),
                TestSeparatorPressure = rows.Average(x => x.TestSeparatorPressure), GasTestTemperature = rows.Average(x => x.GasTestTemperature),
            });
        });

        group.MapPost("WellTestValidationData/UpdateWellTestValidationData", (Api.UpdateActionEnum action, long[] ids, ODataStore store) =>
        {
            var validations = store.List(Service, typeof(WellTestValidation));
            var accepted = store.List(Service, typeof(AcceptedWellTestValidation));
            var found = true;
            foreach (var id in ids)
            {
                var updated = (WellTestValidation)validations.Update(id, entity =>
                {
                    var validation = (WellTestValidation)entity;
                    switch (action)
                    {
                        case Api.UpdateActionEnum.AcceptedForInfo: validation.Status = StatusEnum.AcceptedForInfo; break;
                        case Api.UpdateActionEnum.AcceptedForAllocation: validation.Status = StatusEnum.AcceptedForAllocation; break;
                        case Api.UpdateActionEnum.Reject: validation.Status = StatusEnum.Rejected; break;
                        case Api.UpdateActionEnum.RunWithGasModel: validation.CalculatedGasRate = validation.GasTestRate; validation.GasPercentageDiffGasModel = 0; break;
                    }
                });
                found &= updated != null;
                if (updated == null || action == Api.UpdateActionEnum.RunWithGasModel) continue;
                foreach (var old in accepted.Snapshot().OfType<AcceptedWellTestValidation>().Where(x => x.WellTestValidationId == id))
                    accepted.Remove(old.Id);
                if (action != Api.UpdateActionEnum.Reject) accepted.Add(Accept(updated));
            }
            return found;
        });

        group.MapPost("ProsperData/{match:regex(^Match(Gas|BUGas|Oil)Data$)}", (Api.DailyRawWellTest test, ODataStore store) =>
        {
            store.Add(Service, new WellTestValidation
            {
                WellName = test.WellName, WellTestName = test.WellTestName, Date = test.Date.Date, DailyWellTestId = test.DailyWellTestId,
                TestStartTime = test.TestStartTime, TestEndTime = test.TestEndTime, Duration = test.Duration, Remark = test.Remark, Status = StatusEnum.Opened,
                Choke = test.Choke, WHP = test.Whp, WHT = test.Wht, GasTestRate = test.GasTestRate, CondyTestRate = test.CondyTestRate,
                Water = test.ProduceWater, WCUT = test.WaterCut, CGR = test.Cgr, WGR = test.Wgr,
                FlowlinePressure = test.FlowlinePressure, FlowlineTemperature = test.FlowlineTemperature,
                TestSeparatorPressure = test.TestSeparatorPressure, TestSeparatorTemperature = test.GasTestTemperature,
                CalculatedGasRate = test.GasTestRate, CalculatedWaterRate = test.ProduceWater, GasPercentageDiffGasModel = 0,
            });
            if (test.DailyWellTestId is { } dailyWellTestId)
                store.List(Service, typeof(DailyWellTest)).Update(dailyWellTestId, entity => ((DailyWellTest)entity).Status = StatusEnum.FINAL);
            return Completed;
        });

        group.MapPost("ProsperData/{update:regex(^Update(Gas|Oil)Data$)}", (long id, Api.DailyRawWellTest test, ODataStore store) =>
            store.List(Service, typeof(AcceptedWellTestValidation)).Find(id) != null ? Results.Ok(Completed) : Results.NotFound());

        group.MapPost("DailyWellTest/UpdateWellName", (Api.UpdateWellTestName body, ODataStore store) =>
        {
            // The well's tests of the day are numbered by their first start time: "{well}-{yyyyMMdd}-{n}".
            var day = body.Date.Date;
            bool OfDay(IWellTest x) => string.Equals(x.WellName, body.WellName, StringComparison.OrdinalIgnoreCase) && x.DateUI == day;
            var raw = store.All<DailyRawWellTest>(Service).Where(OfDay).ToList();
            var daily = store.All<DailyWellTest>(Service).Where(OfDay).ToList();
            var names = raw.Select(x => (x.WellTestName, x.TestStartTime)).Concat(daily.Select(x => (x.WellTestName, x.TestStartTime)))
                .GroupBy(x => x.WellTestName ?? string.Empty).OrderBy(g => g.Min(x => x.TestStartTime))
                .Select((g, i) => (Old: g.Key, New: $"{body.WellName}-{day:yyyyMMdd}-{i + 1}")).ToDictionary(x => x.Old, x => x.New);
            foreach (var row in raw)
                store.List(Service, typeof(DailyRawWellTest)).Update(row.Id, entity => ((DailyRawWellTest)entity).WellTestName = names[row.WellTestName ?? string.Empty]);
            foreach (var row in daily)
                store.List(Service, typeof(DailyWellTest)).Update(row.Id, entity => ((DailyWellTest)entity).WellTestName = names[row.WellTestName ?? string.Empty]);
            return Completed;
        });

        group.MapGet("DailyWellTest/WellNames", (ODataStore store) =>
            store.All<DailyRawWellTest>(Service).Select(x => x.WellName).Concat(store.All<DailyWellTest>(Service).Select(x => x.WellName))
                .Where(x => !string.IsNullOrEmpty(x)).Distinct(StringComparer.OrdinalIgnoreCase).Order().ToList());

        group.MapPost("Uniformance", (string tagName, DateTimeOffset? startDate, DateTimeOffset? endDate, Historian historian) => historian.Read(tagName, startDate, endDate));
        group.MapPost("Uniformance/Readings", (Api.UniformanceResponse[] readings, Historian historian) => historian.Add(readings));
    }

    static AcceptedWellTestValidation Accept(WellTestValidation x) => new()
    {
        WellTestValidationId = x.Id, WellName = x.WellName, WellTestName = x.WellTestName, Date = x.Date, Status = x.Status,
        TestStartTime = x.TestStartTime, TestEndTime = x.TestEndTime, Duration = x.Duration, Remarks = x.Remark,
        Choke = x.Choke, WHP = x.WHP, WHT = x.WHT, GasTestRate = x.GasTestRate, CondyTestRate = x.CondyTestRate,
        ProdWater = x.Water, Water = x.Water, WCUT = x.WCUT, CGR = x.CGR, WGR = x.WGR, DHGP = x.DHGP, ResPress = x.ResPress,
        FlowlinePressure = x.FlowlinePressure, FlowlineTemperature = x.FlowlineTemperature,
        TestSeparatorPressure = x.TestSeparatorPressure, TestSeparatorTemperature = x.TestSeparatorTemperature,
    };
}

/// <summary>The readings the historian recorded, as they were posted to it.</summary>
public sealed class Historian
{
    readonly List<Api.UniformanceResponse> readings = new();

    public void Add(IEnumerable<Api.UniformanceResponse> recorded)
    {
        lock (readings) readings.AddRange(recorded);
    }

    /// <summary>The tag's readings from start to end (both included; an open end is unbounded), oldest first.</summary>
    public List<Api.UniformanceResponse> Read(string tagName, DateTimeOffset? start, DateTimeOffset? end)
    {
        lock (readings)
            return readings.Where(x => string.Equals(x.TagName, tagName, StringComparison.OrdinalIgnoreCase) && !(x.Timestamp < start) && !(x.Timestamp > end))
                .OrderBy(x => x.Timestamp).ToList();
    }
}
