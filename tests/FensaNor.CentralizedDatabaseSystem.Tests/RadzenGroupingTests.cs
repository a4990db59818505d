/*
 * Seeds one availability and reliability record through the unit service and opens the report
 * management page. It checks that the grid draws a group row for the equipment type and, beneath
 * it, a data row holding the equipment ID.
 */
using Brinotro.Core.Domain.Services;
using Bunit;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// Radzen's grouped grid rows, which failed with the Radzen version built against an older
/// System.Linq.Dynamic.Core.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class RadzenGroupingTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public async Task ReportGridGroupsItsRowsByEquipmentType()
    {
        // The equipment type is unusual enough that the group row found below can only come from
        // this record.
        await Services.GetRequiredService<IUnitGenericService<DailyAvailabilityAndReliability, ICentralizedDatabaseSystemUnitOfWork>>()
            .InsertAsync(new DailyAvailabilityAndReliability { EquipmentType = "Grouped Compressor", EquipmentID = "GC-1", DateUI = new DateTime(1999, 1, 1), Uptime = 31 });
        Services.GetRequiredService<NavigationManager>().NavigateTo("/AvailabilityAndReliability/AvailabilityAndReliabilityReportManagement");
        var app = Render<App>();

        // The group row's header carries the equipment type it groups by.
        app.WaitForAssertion(() => Assert.Contains(app.FindAll(".rz-group-row"), x => x.TextContent.Contains("Grouped Compressor")), TimeSpan.FromSeconds(10));
        Assert.Contains(app.FindAll(".rz-data-row"), x => x.TextContent.Contains("GC-1"));
    }
}
