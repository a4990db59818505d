/*
 * Gas deferment detail page content: the base status drop-down filters the gas grid.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// The gas deferment detail page's content.
/// </summary>
public class GasDefermentDetailManagement : DefermentDetailManagement<GasDefermentDetailGrid>
{
    protected override string Title => "Gas Deferment Detail";

    protected override Task FilterAsync(GasDefermentDetailGrid grid, string status)
    {
        // Set before reloading so that the reload uses the new status.
        grid.GasDefermentDetailFilter = status;
        return grid.ReloadAsync();
    }
}
