/*
 * Checks the HIP fiscal metering report page against records seeded in the gateway's store. The
 * first test opens a day report, edits its gas station value, then runs revert, transfer and
 * zerorize, each followed by a confirmation. After each step it reads the stored record back. The
 * second test opens the page at a date in the route and checks the dialog title for that day's
 * revision. Act pairs a section button with its confirmation, and the local function Stored
 * re-reads the record by Id on every call.
 */
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.OData.Edm;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class HIPFiscalReportTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public void DayReportIsEditedRevertedTransferredAndZeroed()
    {
        // The first day of the current month, presumably within the range the page lists by
        // default.
        var date = new Date(DateTime.Today.Year, DateTime.Today.Month, 1);
        // Station, original and calculated values of 5, 7 and 9 are all different, so each
        // action's result shows which field it took its value from.
        var report = new DailyHIPFiscalMeteringReport
        {
            Date = date, IsLatest = true, LastUpdatedDateTime = DateTimeOffset.Now,
            DailyGasMetering = new() { StationValue = 5, OriginalStationValue = 7, CalculatedStationValue = 9 },
            DailyOilMetering = new(), DailyMassComponentData = new(), DailyGasChromatographyAnalysis = new(),
        };
        Gateway.Store.Add("CentralizedDatabaseSystem", report);
        Services.GetRequiredService<NavigationManager>().NavigateTo("/operation/hipfiscalreport");
        var app = Render<App>();

        // The browser's script tells the list how much of it is in view; bUnit runs none.
        var list = app.WaitForComponent<Virtualize<DailyHIPFiscalMeteringReport[]>>().Instance;
        // The interface is internal to the Virtualize component, so it is found by name through
        // reflection.
        var inView = list.GetType().GetInterfaces().Single(type => type.Name == "IVirtualizeJsCallbacks").GetMethod("OnAfterSpacerVisible")!;
        // Reports a visible spacer with a container 900 pixels tall, which lets the list render
        // its items.
        app.InvokeAsync(() => inView.Invoke(list, [0f, 0f, 900f]));
        app.WaitForAssertion(() => app.FindAll("button").First(button => button.TextContent.Trim() == "View").Click(), TimeSpan.FromSeconds(10));
        // The cell styled with a pointer cursor is the one that switches the gas value into an
        // editable input.
        app.WaitForAssertion(() => app.Find("#DailyGasMetering div[style*='cursor:pointer']").Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => app.Find("#DailyGasMetering input").Change("12"), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => Assert.Equal(12, Stored().DailyGasMetering.StationValue), TimeSpan.FromSeconds(10));
        // The stored remark records the edit as section, field and new value.
        Assert.Contains("|DailyGasMetering|StationValue|12", Stored().Evaluation.Remark.Single().Remarks.Single());

        // Revert brings back the original value, 7.
        Act(app, "#revertBtn");
        app.WaitForAssertion(() => Assert.Equal(7, Stored().DailyGasMetering.StationValue), TimeSpan.FromSeconds(10));
        // Transfer copies in the calculated value, 9.
        Act(app, "#transferBtn");
        app.WaitForAssertion(() => Assert.Equal(9, Stored().DailyGasMetering.StationValue), TimeSpan.FromSeconds(10));
        Act(app, "#zerorizeBtn");
        app.WaitForAssertion(() => Assert.Equal(0, Stored().DailyGasMetering.StationValue), TimeSpan.FromSeconds(10));
        // None of the three actions changed the original value.
        Assert.Equal(7, Stored().DailyGasMetering.OriginalStationValue);

        DailyHIPFiscalMeteringReport Stored() => Gateway.Store.All<DailyHIPFiscalMeteringReport>("CentralizedDatabaseSystem").Single(x => x.Id == report.Id);
    }

    [Fact]
    public void PageAtADateShowsThatDaysReport()
    {
        Gateway.Store.Add("CentralizedDatabaseSystem", new DailyHIPFiscalMeteringReport
        {
            Date = new Date(2024, 11, 7), IsLatest = true, Revision = 3, LastUpdatedDateTime = DateTimeOffset.Now,
            DailyGasMetering = new(), DailyOilMetering = new(), DailyMassComponentData = new(), DailyGasChromatographyAnalysis = new(),
        });
        Services.GetRequiredService<NavigationManager>().NavigateTo("/Operation/HIPFiscalReport/2024-11-07");
        var app = Render<App>();

        // The title includes both the date taken from the route and the seeded revision, 3.
        app.WaitForAssertion(() => Assert.Contains("HIP Metering Report 2024-11-07 Revision 3", app.Find(".rz-dialog").TextContent), TimeSpan.FromSeconds(10));
    }

    /// <summary>
    /// Clicks a button inside the gas metering section, then the single button whose text ends in
    /// "Yes"; Single fails if the confirmation shows more than one.
    /// </summary>
    private static void Act(IRenderedComponent<App> app, string button)
    {
        app.WaitForAssertion(() => app.Find("#DailyGasMetering " + button).Click(), TimeSpan.FromSeconds(10));
        app.WaitForAssertion(() => app.FindAll("button").Single(x => x.TextContent.Trim().EndsWith("Yes")).Click(), TimeSpan.FromSeconds(10));
    }
}
