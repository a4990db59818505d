using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public partial class LayangGasTemplateReportView : ComponentBase
{
    /// <summary>
    /// Starts as an empty report, so the view has a model before the parent binds one.
    /// </summary>
    [Parameter]
    public LayangGasTemplateReport ViewModel { get; set; } = new();

    /// <summary>
    /// Stays 0 when the parent does not supply a flare.
    /// </summary>
    [Parameter]
    public int FlareId { get; set; } = 0;

    [Parameter]
    public bool BulkEntryIsAdded { get; set; } = false;
}
