/*
 * Code-behind for a Radzen dialog that shows one daily availability and reliability record and
 * closes with a boolean result: true on submit, false on cancel.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

public partial class AvailabilityAndReliabilityReportDialog : ComponentBase
{
    [Inject] DialogService DialogService { get; set; }
    [Inject] private IStringLocalizer<ResourceFiles.Resource> stringLocalizer { get; set; }

    [Parameter] public DailyAvailabilityAndReliability Item { get; set; }

    [Parameter] public int MenuAction { get; set; }
    /// <summary>
    /// True only when MenuAction equals the int value of Commons.MenuAction.View; any other number
    /// counts as not viewing.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    /// <summary>
    /// The submitted record is not read here. Closing with true is the only signal sent back to the
    /// caller.
    /// </summary>
    protected Task SubmitAsync(DailyAvailabilityAndReliability arg)
    {
        DialogService.Close(true);
        return Task.CompletedTask;
    }

    private void Cancel() => DialogService.Close(false);
}
