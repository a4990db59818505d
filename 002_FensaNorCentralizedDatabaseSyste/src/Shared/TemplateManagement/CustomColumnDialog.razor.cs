/*
 * Code-behind for a Radzen dialog over a caller-supplied CustomColumn; submit closes it with true
 * and cancel with false, so the opener reads the outcome from the result.
 */
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.TemplateManagement;

public partial class CustomColumnDialog
{
    [Parameter]
    public CustomColumn Item { get; set; } = null!;
    [Parameter]
    public int MenuAction { get; set; }

    [Inject]
    private DialogService DialogService { get; set; } = null!;

    /// <summary>
    /// True only when MenuAction equals the View value of Commons.MenuAction.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    /// <summary>
    /// Fixed list of six type names.
    /// </summary>
    private IEnumerable<string> types { get; } = new string[] { "string", "bool", "integer", "decimal", "date", "datetime" };

    protected override Task OnInitializedAsync()
    {
        return base.OnInitializedAsync();
    }

    protected Task SubmitAsync(CustomColumn arg)
    {
        // The arg is not read here; only the true result goes back.
        DialogService.Close(true);
        return Task.CompletedTask;
    }

    private void Cancel()
    {
        DialogService.Close(false);
    }
}
