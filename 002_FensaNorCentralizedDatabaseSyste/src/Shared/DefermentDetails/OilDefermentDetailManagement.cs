/*
 * Oil deferment detail page content: the base status drop-down filters the oil grid.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// The oil deferment detail page's content.
/// </summary>
public class OilDefermentDetailManagement : DefermentDetailManagement<OilDefermentDetailGrid>
{
    protected override string Title => "Oil Deferment Detail";

    protected override Task FilterAsync(OilDefermentDetailGrid grid, string status)
    {
        // Set before reloading so that the reload uses the new status.
        grid.OilDefermentDetailFilter = status;
        return grid.ReloadAsync();
    }
}
