/*
 * Edits one GridColumn in a dialog built from DialogFields. Each field writes straight into Item
 * as it changes, and Save or Cancel close the dialog with true or false through DialogService.
 * Because edits land on Item at once, the caller holds them whatever the result.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Grids;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Edits one column of a grid in place; closes with true on Save. Property is chosen from the
/// grid's record type. MenuAction 3 only shows it.
/// </summary>
public class GridColumnDialog : ComponentBase
{
    [Inject] private DialogService DialogService { get; set; } = default!;

    [Parameter] public GridColumn Item { get; set; } = default!;

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public Grid Grid { get; set; } = default!;

    [Parameter] public IEnumerable<string> Types { get; set; }

    /// <summary>
    /// Viewing disables every field and the Save button, while Cancel stays enabled.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Property names come from reflecting Grid.ActualType; a null type leaves the choice
        // empty.
        var properties = Grid.ActualType?.GetProperties().Select(x => x.Name).ToList() ?? [];
        DialogFields.Choice(builder, 0, "Property", Item.Property, value => Item.Property = value, properties, isViewing);
        DialogFields.Text(builder, 1, "Title", Item.Title, value => Item.Title = value, isViewing);
        DialogFields.Text(builder, 2, "Format String", Item.FormatString, value => Item.FormatString = value, isViewing);
        DialogFields.Text(builder, 3, "Width", Item.Width, value => Item.Width = value, isViewing);
        DialogFields.Check(builder, 4, "Sortable", Item.Sortable, value => Item.Sortable = value, isViewing);
        DialogFields.Check(builder, 5, "Filterable", Item.Filterable, value => Item.Filterable = value, isViewing);
        DialogFields.Check(builder, 6, "Frozen", Item.Frozen, value => Item.Frozen = value, isViewing);
        DialogFields.Buttons(builder, 7, this, () => DialogService.Close(true), () => DialogService.Close(false), isViewing);
    }
}
