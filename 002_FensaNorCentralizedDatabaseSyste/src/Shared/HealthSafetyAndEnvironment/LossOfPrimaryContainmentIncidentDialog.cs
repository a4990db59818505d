using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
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

    private void AddRow<TInput, TValue>(RenderTreeBuilder builder, int sequence, string label, string name, TValue value, Action<TValue> setValue,
        Expression<Func<TValue>> valueExpression, bool locked = false)
        where TInput : IComponent
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddComponentParameter(5, "class", "dialogTextSize");
        builder.AddComponentParameter(6, "Text", label);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-8");
        builder.OpenComponent<TInput>(9);
        builder.AddComponentParameter(10, "Name", name);
        builder.AddComponentParameter(11, "class", "w-100");
        builder.AddComponentParameter(12, "Disabled", locked || isViewing);
        builder.AddComponentParameter(13, "Value", value);
        builder.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(15, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
