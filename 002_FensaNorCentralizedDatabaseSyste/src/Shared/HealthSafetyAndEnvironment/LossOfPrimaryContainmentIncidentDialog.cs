/*
 * Supplies the field rows for DailyDialog. DailyDialog receives the item, the custom columns, the
 * menu action and the viewing flag, and hosts the rows as its child content. AddRow builds each
 * row by handing DialogFields.Row a fragment with one Radzen input bound two-way to a property of
 * Item: the current value, a setter lambda for ValueChanged and a matching expression for
 * ValueExpression. The three counts use nullable numeric inputs and the three last-occurrence
 * dates use nullable date pickers, while the day itself is a non-nullable date.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment;

/// <summary>
/// Add, edit and view form for one day's losses of primary containment, rendered inside the shared
/// DailyDialog: the count of major, minor and other losses, the date of the last of each, and the
/// date.
/// </summary>
public class LossOfPrimaryContainmentIncidentDialog : ComponentBase, IDailyDialog<DailyLossOfPrimaryContainmentIncident>
{
    [Parameter] public DailyLossOfPrimaryContainmentIncident Item { get; set; }

    [Parameter] public int MenuAction { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// MenuAction arrives as an int and is compared with the View member of the MenuAction enum.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyLossOfPrimaryContainmentIncident>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            // Dates are bound through the item's UI-suffixed properties, and counts through the
            // plain ones.
            AddRow<RadzenNumeric<int?>, int?>(content, 0, "Major LOPC", "MajorLOPC", Item.MajorLOPC, value => Item.MajorLOPC = value, () => Item.MajorLOPC);
            AddRow<RadzenDatePicker<DateTime?>, DateTime?>(content, 1, "Last Major LOPC", "LastMajorLOPC", Item.LastMajorLOPCUI, value => Item.LastMajorLOPCUI = value, () => Item.LastMajorLOPCUI);
            AddRow<RadzenNumeric<int?>, int?>(content, 2, "Minor LOPC", "MinorLOPC", Item.MinorLOPC, value => Item.MinorLOPC = value, () => Item.MinorLOPC);
            AddRow<RadzenDatePicker<DateTime?>, DateTime?>(content, 3, "Last Minor LOPC", "LastMinorLOPC", Item.LastMinorLOPCUI, value => Item.LastMinorLOPCUI = value, () => Item.LastMinorLOPCUI);
            AddRow<RadzenNumeric<int?>, int?>(content, 4, "Other LOPC", "OtherLOPC", Item.OtherLOPC, value => Item.OtherLOPC = value, () => Item.OtherLOPC);
            AddRow<RadzenDatePicker<DateTime?>, DateTime?>(content, 5, "Last Other LOPC", "LastOtherLOPC", Item.LastOtherLOPCUI, value => Item.LastOtherLOPCUI = value, () => Item.LastOtherLOPCUI);
            // A saved entry keeps its day.
            AddRow<RadzenDatePicker<DateTime>, DateTime>(content, 6, "Date", "Date", Item.DateUI, value => Item.DateUI = value, () => Item.DateUI, Item.Id > 0);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// locked disables one row even outside view mode. Only the Date row passes it, and it is true
    /// once Item.Id is above 0.
    /// </summary>
    private void AddRow<TInput, TValue>(RenderTreeBuilder builder, int sequence, string label, string name, TValue value, Action<TValue> setValue,
        Expression<Func<TValue>> valueExpression, bool locked = false)
        where TInput : IComponent
        => DialogFields.Row(builder, sequence, label, input =>
        {
            input.OpenComponent<TInput>(0);
            input.AddComponentParameter(1, "Name", name);
            input.AddComponentParameter(2, "class", "w-100");
            // In view mode every input is read-only whatever locked says.
            input.AddComponentParameter(3, "Disabled", locked || isViewing);
            input.AddComponentParameter(4, "Value", value);
            input.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            // Blazor form inputs need ValueExpression to identify the bound field. The setter and
            // the expression must name the same property, or the value shown and the field checked
            // will differ.
            input.AddComponentParameter(6, "ValueExpression", valueExpression);
            input.CloseComponent();
        });
}
