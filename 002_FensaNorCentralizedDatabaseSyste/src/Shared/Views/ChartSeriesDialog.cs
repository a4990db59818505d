/*
 * Edits one ChartSeries in place. Every field writes straight into Item as it changes, so the
 * edits are already in the object when the dialog closes. The closing value, true for Save and
 * false for Cancel, tells the caller which button was used. The property choices come from the
 * series' record type, or failing that the chart's.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Charts;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// Edits one series of a chart in place; closes with true on Save. The properties offered are
/// those of the chart's record type. MenuAction 3 only shows it.
/// </summary>
public class ChartSeriesDialog : ComponentBase
{
    [Inject] private DialogService DialogService { get; set; } = default!;

    [Parameter] public ChartSeries Item { get; set; } = default!;

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public Chart Chart { get; set; } = default!;

    [Parameter] public IEnumerable<string> Types { get; set; }

    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The series' own ActualType takes precedence over the chart's. When both are null, the
        // three property choices are empty. The list is rebuilt on each render, so a changed type
        // is picked up on the next render.
        var properties = (Item.ActualType ?? Chart.ActualType)?.GetProperties().Select(x => x.Name).ToList() ?? [];
        DialogFields.Text(builder, 0, "Title", Item.Title, value => Item.Title = value, isViewing);
        // Enum.GetValues offers every ChartType member as a choice. The Execution and Transform
        // fields below do the same for their enums.
        DialogFields.Choice(builder, 1, "Chart Type", Item.ChartType, value => Item.ChartType = value, Enum.GetValues<ChartType>(), isViewing);
        DialogFields.Choice(builder, 2, "Value Property", Item.ValueProperty, value => Item.ValueProperty = value, properties, isViewing);
        DialogFields.Choice(builder, 3, "Category Property", Item.CategoryProperty, value => Item.CategoryProperty = value, properties, isViewing);
        DialogFields.Choice(builder, 4, "Group Property", Item.GroupProperty, value => Item.GroupProperty = value, properties, isViewing);
        DialogFields.Choice(builder, 5, "Execution", Item.ExecutionType, value => Item.ExecutionType = value, Enum.GetValues<ExecutionType>(), isViewing);
        DialogFields.Choice(builder, 6, "Transform", Item.Transform, value => Item.Transform = value, Enum.GetValues<ChartSeriesTransform>(), isViewing);
        // Offers the record type names the caller passes in as Types.
        DialogFields.Choice(builder, 7, "Type", Item.Type, value => Item.Type = value, Types, isViewing);
        DialogFields.Text(builder, 8, "Color", Item.Color, value => Item.Color = value, isViewing);
        DialogFields.Text(builder, 9, "Value Format String", Item.ValueFormatString, value => Item.ValueFormatString = value, isViewing);
        DialogFields.Number(builder, 10, "Scale", Item.ScaleDivision, value => Item.ScaleDivision = value, isViewing);
        DialogFields.Number(builder, 11, "Sequence", Item.Sequence, value => Item.Sequence = value, isViewing);
        DialogFields.Check(builder, 12, "Allow Remark", Item.AllowRemark, value => Item.AllowRemark = value, isViewing);
        // Neither button undoes anything. Both only close, returning true or false.
        DialogFields.Buttons(builder, 13, this, () => DialogService.Close(true), () => DialogService.Close(false), isViewing);
    }
}
