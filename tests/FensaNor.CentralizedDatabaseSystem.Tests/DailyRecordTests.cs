using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Logistics;
using Microsoft.AspNetCore.Components;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// Each daily record page, opened through the router: a record added through its dialog shows in
/// the grid, the date panel finds it on its day and not on another, the dialog edits it and the
/// grid's menu deletes it.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class DailyRecordTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public void LogisticRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/Logistic");
        Add(app, ("#LogisticName", "Supply Vessel"));

        // The remark is required: the dialog stays open and nothing is stored.
        Wait(app, () => Assert.Contains("Remark is required", app.Find(".rz-dialog").TextContent));
        Assert.Empty(Gateway.Store.All<DailyLogistic>("CentralizedDatabaseSystem"));
        Fill(app, "#Remark", "Crew change");
        Save(app);

        Cycle(app, "Crew change", "Cargo run");
    }

    [Fact]
    public void CommunicationSystemRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/CommunicationSystem");
        Add(app, ("#Remark", "FGS loop 3 bypassed"));
        Cycle(app, "FGS loop 3 bypassed", "FGS loop 3 restored");
    }

    [Fact]
    public void LWPActivityRecordIsAddedFilteredEditedAndDeleted()
    {
        // A custom column of the table gets a field in the dialog and a column in the grid.
        Gateway.Store.Add("View", new CustomColumn { Table = "DailyLWPActivity", Title = "Crew On Board", PropertyName = "CrewOnBoard", Type = "integer" });
        var app = Open("/LWPActivity");
        // The grid reads the custom columns after it first shows; the dialog gets them only then.
        Wait(app, () => Assert.Contains("Crew On Board", app.Find(".rz-data-grid thead").TextContent));
        Add(app, ("#Remark", "Wireline on LY-2"), ("input[name=CrewOnBoard]", "14"));
        Wait(app, () => Assert.Contains("14", app.Find(".rz-data-grid tbody tr").TextContent));
        Cycle(app, "Wireline on LY-2", "Wireline done");
    }

    [Fact]
    public void MaximoWorkOrderRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/MaximoWorkOrder");
        Add(app, ("#WorkOrderTypeName", "Mechanical"), ("#Remark", "Backlog cleared"));
        Cycle(app, "Backlog cleared", "Two overdue");
    }

    [Fact]
    public void PowerGenerationRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/PowerGenerationAndDistributionManagement");
        Add(app, ("#PowerGeneratorName", "GTG-A"), ("#Remark", "Load 4 MW"));
        Cycle(app, "Load 4 MW", "Load 5 MW");
    }

    [Fact]
    public void SandDisposalRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/SandDisposalDesander");
        Add(app, ("#SandDisposalDesanderName", "D-3010"), ("#StatusRemark", "Jetting done"), ("#JettingFlowRate", "12 m3/h"),
            ("#SandJettingRemarks", "East cluster"), ("#Notes", "Two drums"));
        Cycle(app, "Jetting done", "Jetting pending");
    }

    [Fact]
    public void VendorActivityRecordIsAddedFilteredEditedAndDeleted()
    {
        var app = Open("/VendorActivities");
        Add(app, ("#VendorName", "Acme Services"), ("#Title", "Valve overhaul"), ("#Remark", "Day 1 of 3"), ("#PlanForTomorrow", "Day 2"));
        Cycle(app, "Valve overhaul", "Valve test");
    }

    private IRenderedComponent<App> Open(string page)
    {
        Services.GetRequiredService<NavigationManager>().NavigateTo(page);
        var app = Render<App>();
        Wait(app, () => app.Find(".rz-data-grid .rz-button"));
        return app;
    }

    /// <summary>
    /// The empty grid's Add button opens the dialog; the fields are typed into and Save submits it.
    /// </summary>
    private static void Add(IRenderedComponent<App> app, params (string Selector, string Value)[] fields)
    {
        app.Find(".rz-data-grid .rz-button").Click();
        Wait(app, () => app.Find(".rz-dialog form"));
        foreach (var (selector, value) in fields)
        {
            Fill(app, selector, value);
        }

        // A status list (when the dialog has one) takes its first status.
        app.FindAll(".rz-dialog .rz-dropdown-item").FirstOrDefault()?.Click();

        Save(app);
    }

    /// <summary>
    /// The dialog may render again just after it opens; the field is then typed into anew.
    /// </summary>
    private static void Fill(IRenderedComponent<App> app, string selector, string value) => Wait(app, () => app.Find($".rz-dialog {selector}").Change(value));

    private static void Save(IRenderedComponent<App> app) => app.Find(".rz-dialog form").Submit();

    /// <summary>
    /// The saved record shows with its text; the date panel (today, then the day before) keeps and
    /// drops it; Edit changes its text to edited; Delete removes it.
    /// </summary>
    private void Cycle(IRenderedComponent<App> app, string text, string edited)
    {
        Wait(app, () => Assert.Contains(text, Grid(app)));
        Assert.Empty(app.FindAll(".rz-dialog"));

        SetDate(app, DateTime.Today.AddDays(-1));
        Wait(app, () => Assert.DoesNotContain(text, Grid(app)));
        SetDate(app, DateTime.Today);
        Wait(app, () => Assert.Contains(text, Grid(app)));

        Menu(app, "Edit ...");
        Wait(app, () => app.Find(".rz-dialog form"));
        Fill(app, $"textarea:not([disabled])", edited);
        Save(app);
        Wait(app, () => Assert.Contains(edited, Grid(app)));

        Menu(app, "Delete ...");
        Wait(app, () => app.Find(".rz-dialog button"));
        app.FindAll(".rz-dialog button").First(button => button.TextContent.Contains("Yes")).Click();
        Wait(app, () => Assert.DoesNotContain(edited, Grid(app)));
    }

    /// <summary>
    /// Each step waits for the gateway's answer, which comes over HTTP.
    /// </summary>
    private static void Wait(IRenderedComponent<App> app, Action assertion) => app.WaitForAssertion(assertion, TimeSpan.FromSeconds(30));

    private static string Grid(IRenderedComponent<App> app) => app.Find(".rz-data-grid tbody").TextContent;

    /// <summary>
    /// The date picker reads its typed text from the browser when it changes.
    /// </summary>
    private void SetDate(IRenderedComponent<App> app, DateTime date)
    {
        JSInterop.Setup<string>("Radzen.getInputValue", _ => true).SetResult(date.ToString("d"));
        app.Find(".rz-card .rz-datepicker > input").Change(date.ToString("d"));
    }

    /// <summary>
    /// Right-clicks the grid's first cell once and clicks the item when the menu shows it. A grid whose
    /// menu opens after its write check renders again on each right-click, so the click is not repeated.
    /// </summary>
    internal static void Menu(IRenderedComponent<App> app, string item, TimeSpan? wait = null)
    {
        OpenCellMenu(app);
        app.WaitForAssertion(() => app.FindAll(".rz-context-menu .rz-navigation-item").First(element => element.TextContent.Contains(item)).Click(), wait ?? TimeSpan.FromSeconds(30));
    }

    /// <summary>
    /// Right-clicks the grid's first cell. The cell is found and clicked in one turn of the renderer,
    /// so a load that ends just then cannot render the row anew between the two.
    /// </summary>
    internal static void OpenCellMenu(IRenderedComponent<App> app) =>
        app.InvokeAsync(() => app.Find(".rz-data-grid tbody td").ContextMenu()).GetAwaiter().GetResult();
}
