/*
 * Edits one ConditionalStyling in a dialog. The operator is picked from every value of
 * ConditionalStylingOperator, and the other fields are free text written straight into Item. Save
 * or Cancel close with true or false, and what is typed here is what StyleOf in the grid tests
 * against and joins into a style.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Edits one conditional styling of a grid column in place; closes with true on Save.
/// MenuAction 3 only shows it.
/// </summary>
public class GridColumnStyleDialog : ComponentBase
{
    [Inject] private DialogService DialogService { get; set; } = default!;

    [Parameter] public ConditionalStyling Item { get; set; } = default!;

    [Parameter] public int MenuAction { get; set; }

    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        DialogFields.Choice(builder, 0, "Operator", Item.Operator, value => Item.Operator = value, Enum.GetValues<ConditionalStylingOperator>(), isViewing);
        DialogFields.Text(builder, 1, "Value", Item.Value, value => Item.Value = value, isViewing);
        // Both colours are placed into the CSS text as they are, so they are written as CSS colour
        // values, such as #ff0000 or red.
        DialogFields.Text(builder, 2, "Background Color", Item.BackgroundColor, value => Item.BackgroundColor = value, isViewing);
        DialogFields.Text(builder, 3, "Font Color", Item.FontColor, value => Item.FontColor = value, isViewing);
        DialogFields.Text(builder, 4, "Style", Item.Style, value => Item.Style = value, isViewing);
        DialogFields.Buttons(builder, 5, this, () => DialogService.Close(true), () => DialogService.Close(false), isViewing);
    }
}
