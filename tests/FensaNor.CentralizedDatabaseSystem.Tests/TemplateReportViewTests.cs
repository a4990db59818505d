/*
 * Each case seeds two yearly reports of its type through the program's own service and renders the
 * app at that type's view address. It checks the year in the table's first cell, switches years
 * through the menu, and checks the arguments of the ExportToExcel JS call.
 */
using Brinotro.Core.Domain.Services;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// The seven template report views, opened through the router: the newest year's report shows
/// first, another year is chosen from the menu, and the shown table is exported to Excel.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class TemplateReportViewTests : ProgramContext
{
    public TemplateReportViewTests(GatewayFixture gateway) : base(gateway)
    {
    }

    [Theory]
    [InlineData("BerylGas", "Beryl Gas", typeof(BerylGasTemplateReport))]
    [InlineData("HelangGas", "Helang Gas", typeof(HelangGasTemplateReport))]
    [InlineData("HelangOil", "Helang Oil", typeof(HelangOilTemplateReport))]
    [InlineData("LayangGas", "Layang Gas", typeof(LayangGasTemplateReport))]
    [InlineData("LayangOil", "Layang Oil", typeof(LayangOilTemplateReport))]
    [InlineData("SK10Gas", "SK10 Gas", typeof(SK10GasTemplateReport))]
    [InlineData("SK10Oil", "SK10 Oil", typeof(SK10OilTemplateReport))]
    public async Task ShowsTheChosenYearsReportAndExportsIt(string page, string name, Type report)
    {
        // xUnit data can pass the report type only as a Type, so AddAsync is closed over it by
        // reflection; GetMethod with only a name finds public members only, which is why AddAsync
        // is public.
        await (Task)GetType().GetMethod(nameof(AddAsync)).MakeGenericMethod(report).Invoke(this, null);
        Services.GetRequiredService<NavigationManager>().NavigateTo($"/Deferment/{page}TemplateReportView");
        var app = Render<App>();

        // Of the two seeded years, 2005 must show first; the first load is given up to thirty
        // seconds.
        app.WaitForAssertion(() => Assert.Equal("2005", app.Find("#tableId td").TextContent), TimeSpan.FromSeconds(30));
        // The year is chosen from the menu on the renderer's dispatcher.
        await app.InvokeAsync(() => app.FindAll(".ant-menu-item").First(x => x.TextContent.Trim() == "2004").Click());
        app.WaitForAssertion(() => Assert.Equal("2004", app.Find("#tableId td").TextContent));

        await app.InvokeAsync(() => app.Find(".export-to-excel").Click());
        var export = JSInterop.VerifyInvoke("ExportToExcel");
        // The arguments are the table's id, a file name built from the display name, and the
        // display name itself.
        Assert.Equal(["tableId", $"{name}.xlsx", name], export.Arguments);
    }

    public async Task AddAsync<T>() where T : class, new()
    {
        var reports = Services.GetRequiredService<IUnitGenericService<T, ICentralizedDatabaseSystemUnitOfWork>>();
        // Two reports per type, so a newest year and another year exist to choose between.
        foreach (var year in new[] { 2004, 2005 })
        {
            var item = new T();
            // T is only known to be a class with a parameterless constructor, so Year is set by
            // reflection; each report type passed in must have a Year property.
            typeof(T).GetProperty("Year").SetValue(item, year);
            await reports.InsertAsync(item);
        }
    }
}
