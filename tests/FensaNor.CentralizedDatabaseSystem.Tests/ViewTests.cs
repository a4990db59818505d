/*
 * Exercises the configurable views. Views, rows and columns are seeded in the gateway's View
 * store, with each column's component kept as JSON, and data records in the
 * CentralizedDatabaseSystem store; then the home page, a dashboard, a view tab and the carousel
 * render them. Two tests work the view designer and the template management grid through their
 * dialogs and context menus, and check that their saves reach the store. Components are rendered
 * directly, with Radzen's dialog and context menu hosts added where the component opens them.
 * Click, OpenMenu and Choose retry until the page has the element, using the shared ten-second
 * wait.
 */
using System.Text.Json;
using Bunit;
using Bunit.Rendering;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations;
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using FensaNor.CentralizedDatabaseSystem.Pages;
using FensaNor.CentralizedDatabaseSystem.Shared.TemplateManagement;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using ViewODataService.Brinotro.Service.View.Domain.Views;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class ViewTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    /// <summary>
    /// Timeout used by the retrying waits and helpers of this class.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public void HomeShowsItsViewsAsCarouselsAndNothingWhenThereAreNone()
    {
        // The first render happens before any view is stored.
        var empty = Render<Home>();
        // The four carousels exist even with no views, but none of them draws a .view-carousel
        // element.
        empty.WaitForAssertion(() => Assert.Equal(4, empty.FindComponents<ViewCarousel>().Count), Wait);
        Assert.Empty(empty.FindAll(".view-carousel"));
        // Pressing the second group button with no views must add nothing to the global data
        // source's exceptions.
        empty.FindAll(".group button")[1].Click();
        Assert.Empty(Services.GetRequiredService<IGlobalDataSource>().Exceptions);

        // One record for the grid views to list.
        Gateway.Store.Add("CentralizedDatabaseSystem", new WellProductionCalculation { Date = DateTimeOffset.UtcNow, WellName = "HL-2", xmin = 1 });
        foreach (var page in new[] { "Home", "HomeSider" })
        {
            // A grid view each for the Home and HomeSider pages, titled after its page.
            AddGridView(page, $"{page} production");
        }

        var home = Render<Home>();

        // With views stored, all four carousels draw their element.
        home.WaitForAssertion(() => Assert.Equal(4, home.FindAll(".view-carousel").Count), Wait);
        Assert.Contains("Home production", home.Markup);
        Assert.Contains("HomeSider production", home.Markup);
        // Waits for a grid to load the seeded well.
        home.WaitForAssertion(() => Assert.Contains("HL-2", home.Markup), Wait);
        var play = home.FindAll(".group button svg")[1];
        // The second group button's icon starts hidden and must be shown once the button is
        // pressed.
        Assert.True(play.HasAttribute("hidden"));
        home.FindAll(".group button")[1].Click();
        home.WaitForAssertion(() => Assert.False(home.FindAll(".group button svg")[1].HasAttribute("hidden")), Wait);
    }

    [Fact]
    public async Task ViewDesignedInTheDesignerIsShownOnItsDashboard()
    {
        Gateway.Store.Add("CentralizedDatabaseSystem", new WellProductionCalculation { Date = DateTimeOffset.UtcNow, WellName = "HL-7", xmin = 1 });
        // RadzenDialog and RadzenContextMenu are rendered beside the designer because Radzen's
        // dialog and context menu services show content only through these host components.
        var designer = Render(builder =>
        {
            builder.OpenComponent<RadzenDialog>(0);
            builder.CloseComponent();
            builder.OpenComponent<RadzenContextMenu>(1);
            builder.CloseComponent();
            builder.OpenComponent<ViewComponentDesigner>(2);
            builder.CloseComponent();
        });
        designer.Find("input[name=Name]").Change("Deferment wells");
        designer.Find("input[name=Page]").Change("Deferment");
        // Saving the named view brings up its row grid and its column grid, the two grids counted
        // below.
        Click(designer, "button", "Save");
        designer.WaitForAssertion(() => Assert.Equal(2, designer.FindComponents<RadzenDataGrid<Row>>().Count + designer.FindComponents<RadzenDataGrid<Column>>().Count), Wait);

        // Adds a row through the empty row grid's context menu.
        OpenMenu<RowDataGrid>(designer, "Add");
        designer.WaitForAssertion(() => Assert.Single(Gateway.Store.All<Row>("View"), x => x.ViewName == "Deferment wells"), Wait);
        // The row grid closes its menu only once it has reloaded (and the view has taken its new row):
        // a menu opened before that would be closed, or see the view without the row.
        designer.WaitForAssertion(() =>
        {
            Assert.NotEmpty(designer.FindComponent<RowDataGrid>().FindAll(".rz-data-row"));
            Assert.Empty(designer.FindAll(".rz-navigation-item-text"));
        }, Wait);
        // Opens the column dialog from the empty column grid.
        OpenMenu<ColumnDataGrid>(designer, "Add Grid ...");
        designer.WaitForAssertion(() => designer.Find(".rz-dialog input[name=Title]"), Wait);
        var rows = designer.FindComponent<RadzenDropDown<Row>>();
        // The row drop-down is set through its Change event, with the view's only row.
        await designer.InvokeAsync(() => rows.Instance.Change.InvokeAsync(rows.Instance.Data.Cast<Row>().Single()));
        await Choose(designer, "Type", nameof(WellProductionCalculation));
        designer.Find(".rz-dialog input[name=Title]").Change("Wells");
        // Next moves from the column's settings on to its grid columns.
        Click(designer, ".rz-dialog button", "Next");
        // Adds a grid column, which is bound to the record's WellName property below.
        OpenMenu<GridColumnDataGrid>(designer, "Add ...");
        designer.WaitForAssertion(() => Assert.Contains(designer.FindComponents<RadzenDropDown<string>>(), x => x.Instance.Name == "Property"), Wait);
        await Choose(designer, "Property", "WellName");
        // The first Save closes the grid column dialog; the following Next and Save finish the
        // column and store it.
        Click(designer, ".rz-dialog button", "Save");
        Click(designer, ".rz-dialog button", "Next");
        Click(designer, ".rz-dialog button", "Save");
        designer.WaitForAssertion(() => Assert.Single(Gateway.Store.All<Column>("View"), x => x.ViewName == "Deferment wells"), Wait);

        // The dashboard shows views whose page is Deferment, as entered above.
        var dashboard = Render<DefermentDashboard>();

        dashboard.WaitForAssertion(() => Assert.Contains("HL-7", dashboard.Markup), Wait);
        // The column's title shows as the card head.
        Assert.Contains("Wells", dashboard.Find(".ant-card-head-title").TextContent);
    }

    [Fact]
    public async Task TemplateManagementAddsEditsAndDeletesACustomColumn()
    {
        var templates = Render(builder =>
        {
            // Wrapped in CascadingAuthenticationState so the grid receives an authentication
            // state.
            builder.OpenComponent<CascadingAuthenticationState>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenDialog>(2);
                content.CloseComponent();
                content.OpenComponent<RadzenContextMenu>(3);
                content.CloseComponent();
                content.OpenComponent<TemplateManagementGrid>(4);
                // Opens the grid on the Logistic table, whose custom columns are checked below.
                content.AddComponentParameter(5, "TableName", "Logistic");
                content.CloseComponent();
            }));
            builder.CloseComponent();
        });
        // As TemplateManagement does when a table is picked in its menu.
        var grid = templates.FindComponent<TemplateManagementGrid>();
        await templates.InvokeAsync(grid.Instance.ReloadAsync);
        Click(templates, "button", "Create Now");
        // Retried until the create dialog has rendered its Title input.
        templates.WaitForAssertion(() => templates.Find(".rz-dialog input[name=Title]").Change("Remark"), Wait);
        templates.Find(".rz-dialog input[name=Property]").Change("Remark");
        // Picks string as the new column's type.
        await Choose(templates, "Type", "string");
        Click(templates, ".rz-dialog button", "Save");
        // Exactly one custom column of the table must be stored, holding the entered title.
        templates.WaitForAssertion(() => Assert.Equal("Remark", Assert.Single(Gateway.Store.All<CustomColumn>("View"), x => x.Table == "Logistic").Title), Wait);

        // The grid's context menu opens Edit and Delete.
        templates.WaitForAssertion(() => templates.FindAll("td").First(x => x.TextContent.Contains("Remark")).ContextMenu(), Wait);
        Click(templates, ".rz-navigation-item-text", "Edit ...");
        // Retried until the edit dialog is open, then the title is changed.
        templates.WaitForAssertion(() => templates.Find(".rz-dialog input[name=Title]").Change("Remarks"), Wait);
        Click(templates, ".rz-dialog button", "Save");
        templates.WaitForAssertion(() => Assert.Equal("Remarks", Assert.Single(Gateway.Store.All<CustomColumn>("View"), x => x.Table == "Logistic").Title), Wait);

        templates.WaitForAssertion(() => templates.FindAll("td").First(x => x.TextContent.Contains("Remarks")).ContextMenu(), Wait);
        Click(templates, ".rz-navigation-item-text", "Delete ...");
        // Confirms the deletion in the dialog.
        Click(templates, ".rz-dialog button", "Yes");
        // No custom column of the table may remain.
        templates.WaitForAssertion(() => Assert.DoesNotContain(Gateway.Store.All<CustomColumn>("View"), x => x.Table == "Logistic"), Wait);
    }


    [Fact]
    public void ChartColumnDrawsItsSeriesFromTheStoredRecords()
    {
        // Two records of one well, with FTHP of 1.5 and 2.
        Gateway.Store.Add("CentralizedDatabaseSystem", new WellProductionCalculation { Date = new DateTimeOffset(2026, 1, 2, 0, 0, 0, TimeSpan.Zero), WellName = "LA-1", FTHP = 1.5m, xmin = 1 });
        Gateway.Store.Add("CentralizedDatabaseSystem", new WellProductionCalculation { Date = new DateTimeOffset(2026, 1, 3, 0, 0, 0, TimeSpan.Zero), WellName = "LA-1", FTHP = 2m, xmin = 2 });
        // A column chart summing FTHP per WellName, so both records fall into one category.
        var chart = new Chart
        {
            Type = nameof(WellProductionCalculation),
            WellName = "LA-1",
            ChartSeries = [new ChartSeries { Title = "FTHP", ChartType = ChartType.ColumnChart, ValueProperty = "FTHP", CategoryProperty = "WellName", ExecutionType = ExecutionType.Sum }],
        };
        AddView("ChartPage", "Chart view", "Chart", chart);

        // Renders the tab of the page the chart view was stored on.
        var tab = Render<ViewTab>(parameters => parameters.Add(x => x.Page, "ChartPage"));

        tab.WaitForAssertion(() => Assert.NotEmpty(JSInterop.Invocations["renderChart"]), Wait);
        // The second argument of the last renderChart call is the chart configuration; serializing
        // it gives a JSON element to read.
        var config = JsonSerializer.SerializeToElement(JSInterop.Invocations["renderChart"].Last().Arguments[1]);
        var dataset = config.GetProperty("data").GetProperty("datasets")[0];
        // A column chart is drawn with the bar type.
        Assert.Equal("bar", dataset.GetProperty("type").GetString());
        Assert.Equal(["LA-1"], config.GetProperty("data").GetProperty("labels").EnumerateArray().Select(x => x.GetString()));
        // The one label gets the sum 1.5 + 2 = 3.5.
        Assert.Equal(3.5m, dataset.GetProperty("data")[0].GetDecimal());
    }

    [Fact]
    public async Task CarouselStepsThroughItsViewsAndWrapsAround()
    {
        // Stored out of order, Second before First, so the carousel must order its views by
        // Sequence.
        foreach (var (name, sequence) in new[] { ("Second", 2), ("First", 1) })
        {
            Gateway.Store.Add("View", new View { Name = $"Carousel {name}", Title = name, Page = "CarouselPage", Sequence = sequence });
        }

        var carousel = Render<ViewCarousel>(parameters => parameters.Add(x => x.Page, "CarouselPage"));
        carousel.WaitForAssertion(() => Assert.Equal("First", carousel.Find("h5").TextContent), Wait);

        // From the first of two views, a step of -1 wraps to the last.
        await carousel.InvokeAsync(() => carousel.Instance.UpdateViewAsync(-1));
        Assert.Equal("Second", carousel.Find("h5").TextContent);
        // From the second view, at index 1, a step of 3 reaches index 4, which wraps to 0 of two
        // views, the first.
        await carousel.InvokeAsync(() => carousel.Instance.UpdateViewAsync(3));
        Assert.Equal("First", carousel.Find("h5").TextContent);
    }

    /// <summary>
    /// Takes the last element of the selector whose trimmed text ends with the text, so the latest
    /// rendered match, such as one in the open dialog, is clicked; retried until such an element
    /// exists.
    /// </summary>
    private static void Click(IRenderedComponent<ContainerFragment> component, string selector, string text)
        => component.WaitForAssertion(() => component.FindAll(selector).Last(x => x.TextContent.Trim().EndsWith(text)).Click(), Wait);

    /// <summary>Right-clicks the empty grid of <typeparamref name="TGrid"/> (once it has loaded) and picks the menu item.</summary>
    private static void OpenMenu<TGrid>(IRenderedComponent<ContainerFragment> component, string item) where TGrid : IComponent
    {
        // Right-clicks the parent of the grid's "No records to display." link, retried until the
        // grid shows that link.
        component.WaitForAssertion(() => component.FindComponent<TGrid>().FindAll("a").Single(x => x.TextContent == "No records to display.").ParentElement!.ContextMenu(), Wait);
        Click(component, ".rz-navigation-item-text", item);
    }

    private static Task Choose(IRenderedComponent<ContainerFragment> component, string name, string value)
    {
        // The last drop-down with that Name is used, so the one in the open dialog wins over any
        // rendered earlier.
        var dropDown = component.FindComponents<RadzenDropDown<string>>().Last(x => x.Instance.Name == name);
        // Sets the value through ValueChanged on the renderer's dispatcher.
        return component.InvokeAsync(() => dropDown.Instance.ValueChanged.InvokeAsync(value));
    }

    /// <summary>
    /// A grid of WellProductionCalculation records with one column for WellName.
    /// </summary>
    private void AddGridView(string page, string title)
        => AddView(page, title, "Grid", new Grid { Type = nameof(WellProductionCalculation), GridColumns = [new GridColumn { Property = "WellName", Title = "Well" }] });

    private void AddView(string page, string title, string componentType, object component)
    {
        // Stores the view on the page, then one row linked to it by name with sequence 0, then one
        // column titled Wells linked by view name and row id.
        var view = new View { Name = title, Title = title, Page = page };
        Gateway.Store.Add("View", view);
        var row = new Row { ViewName = view.Name, Sequence = 0 };
        Gateway.Store.Add("View", row);
        // Serialized with the component's runtime type, so the properties of the Grid or Chart are
        // written and not only those of object.
        Gateway.Store.Add("View", new Column { ViewName = view.Name, RowId = row.Id, Title = "Wells", ComponentType = componentType, ColumnComponent = JsonSerializer.Serialize(component, component.GetType()) });
    }
}
