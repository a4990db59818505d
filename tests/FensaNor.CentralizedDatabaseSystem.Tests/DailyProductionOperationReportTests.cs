using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using Microsoft.AspNetCore.Components;
using ReportODataService.Brinotro.Service.Report.Domain.Reports;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class DailyProductionOperationReportTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    private const string Service = "CentralizedDatabaseSystem";

    [Fact]
    public void MonthListsItsReports_OneIsApprovedAndAnotherRejected()
    {
        var approved = Report(new DateTime(2026, 3, 10));
        var rejected = Report(new DateTime(2026, 3, 11));
        rejected.Remark = "Flaring figure to be checked";
        Report(new DateTime(2026, 2, 10));
        var app = Open("/Operation/DailyProductionOperationReport");

        app.WaitForAssertion(() => app.FindAll(".month-year-picker button").Single(x => x.TextContent == "Mar").Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => Assert.Equal([$"Report Date: {rejected.Date:d}", $"Report Date: {approved.Date:d}"],
            app.FindAll(".card span.font-semibold").Select(x => x.TextContent)), TimeSpan.FromSeconds(10));

        Confirm(app, card => card.QuerySelectorAll("button").First(x => x.TextContent.Contains("Approve")), 1);
        app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Approved, Stored(approved).Status), TimeSpan.FromSeconds(10));
        Confirm(app, card => card.QuerySelectorAll("button").First(x => x.TextContent.Contains("Reject")), 0);
        app.WaitForAssertion(() => Assert.Equal(DailyProductionOperationsReportStatus.Rejected, Stored(rejected).Status), TimeSpan.FromSeconds(10));

        Assert.Equal("Flaring figure to be checked", Stored(rejected).Remark);
        Assert.Equal("standin.user@example.com", Stored(approved).User);
        Assert.Equal("260310_SK10 Daily Production Operations Report.pdf", Stored(approved).LastReportCompletion.FileName);
    }

    private IRenderedComponent<App> Open(string page)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(page);
        return Render<App>();
    }

    /// <summary>Clicks the button of the card at <paramref name="index"/>, then Yes in the confirmation.</summary>
    private static void Confirm(IRenderedComponent<App> app, Func<AngleSharp.Dom.IElement, AngleSharp.Dom.IElement> button, int index)
    {
        app.WaitForAssertion(() => button(app.FindAll(".card")[index]).Click());
        app.WaitForAssertion(() => app.FindAll(".rz-dialog button").Single(x => x.TextContent.Contains("Yes")).Click(), TimeSpan.FromSeconds(10));
    }

    private DailyProductionOperationsReport Stored(DailyProductionOperationsReport report)
        => Gateway.Store.All<DailyProductionOperationsReport>(Service).Single(x => x.Id == report.Id);

    /// <summary>A pending report as the backend makes it, every figure filled in, stored in the gateway.</summary>
    private DailyProductionOperationsReport Report(DateTime date)
    {
        var report = new DailyProductionOperationsReport { Date = date, StartDate = date, EndDate = date.AddDays(1), LastUpdatedDateTime = date };
        foreach (var property in typeof(DailyProductionOperationsReport).GetProperties().Where(p => p.CanWrite && p.GetValue(report) == null))
        {
            object value = property.PropertyType switch
            {
                var type when type == typeof(string) => "Normal",
                var type when type == typeof(decimal?) => 1.5m,
                var type when type == typeof(int?) => 2,
                var type when type == typeof(DateTimeOffset?) => (DateTimeOffset)date,
                _ => null,
            };
            if (value != null)
            {
                property.SetValue(report, value);
            }
        }
        report.Remark = report.Extras = report.User = report.UserDepartment = report.UserPosition = null;
        Gateway.Store.Add(Service, report);
        return report;
    }
}
