/*
 * Builds in code the form for one DailyMaximoWorkOrder by wrapping the shared DailyDialog and
 * handing it a fragment of labelled rows as its body. Each input binds to a property of Item
 * through a value, a setter callback and a value expression, so edits change the passed object in
 * place. The isViewing flag goes both to the dialog and to every input, and the type name row also
 * carries a required validator.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MaximoWorkOrders;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.MaximoWorkOrder;

/// <summary>
/// Add, edit and view form for one day's Maximo work order counts of one work order type, rendered
/// inside the shared DailyDialog.
/// </summary>
public class MaximoWorkOrderDialog : ComponentBase, IDailyDialog<DailyMaximoWorkOrder>
{
    [Parameter] public DailyMaximoWorkOrder Item { get; set; }

    /// <summary>
    /// Compared with Commons.MenuAction.View in isViewing; the dialog gets the raw number as well.
    /// </summary>
    [Parameter] public int MenuAction { get; set; }

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// MenuAction 3 means view-only: every input is disabled.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    /// <summary>
    /// The sequence numbers are fixed literals because Blazor's diffing matches frames by them
    /// between renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyMaximoWorkOrder>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The fragment runs at every render of the dialog body, so each input reads Item's current
        // values again.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content =>
        {
            // Row numbers 0 to 8 give each row its own sequence inside the body fragment.
            DialogFields.Row(content, 0, "Name", fields =>
            {
                // The value, the setter and the expression all name the same property; the
                // expression lets form validation identify the field.
                AddText<RadzenTextBox>(fields, "WorkOrderTypeName", "Enter work order type name...", Item.WorkOrderTypeName, value => Item.WorkOrderTypeName = value, () => Item.WorkOrderTypeName);
                // The validator's component name must equal the Name given to the text box just
                // above, which is how the validator finds its input.
                AddRequiredValidator(fields, "WorkOrderTypeName", "Name is required");
            });
            DialogFields.Row(content, 1, "Period", fields =>
                AddText<RadzenTextBox>(fields, "Period", "Enter period...", Item.Period, value => Item.Period = value, () => Item.Period));
            DialogFields.Row(content, 2, "PM", fields => AddNumeric(fields, "PM", Item.PM, value => Item.PM = value, () => Item.PM));
            DialogFields.Row(content, 3, "CM", fields => AddNumeric(fields, "CM", Item.CM, value => Item.CM = value, () => Item.CM));
            DialogFields.Row(content, 4, "CB", fields => AddNumeric(fields, "CB", Item.CB, value => Item.CB = value, () => Item.CB));
            DialogFields.Row(content, 5, "MO", fields => AddNumeric(fields, "MO", Item.MO, value => Item.MO = value, () => Item.MO));
            // Total is its own input, entered like the other counts.
            DialogFields.Row(content, 6, "Total", fields => AddNumeric(fields, "Total", Item.Total, value => Item.Total = value, () => Item.Total));
            DialogFields.Row(content, 7, "Remarks", fields =>
                AddText<RadzenTextArea>(fields, "Remark", "Enter remark...", Item.Remark, value => Item.Remark = value, () => Item.Remark));
            // Gets sequence 8, after the eight labelled rows, and receives the same isViewing flag
            // as the inputs.
            DialogFields.Day(content, 8, this, Item, Item.Id, isViewing);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// TInput lets one helper serve both the single-line box and the text area, since both take the
    /// same string parameters.
    /// </summary>
    private void AddText<TInput>(RenderTreeBuilder builder, string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        where TInput : IComponent
    {
        builder.OpenComponent<TInput>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Placeholder", placeholder);
        builder.AddComponentParameter(4, "Disabled", isViewing);
        builder.AddComponentParameter(5, "Value", value);
        // Creating the callback with this as receiver makes this component re-render after the
        // setter runs.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// The counts are nullable ints, so an empty numeric box stores null rather than zero.
    /// </summary>
    private void AddNumeric(RenderTreeBuilder builder, string name, int? value, Action<int?> setValue, Expression<Func<int?>> valueExpression)
    {
        builder.OpenComponent<RadzenNumeric<int?>>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Disabled", isViewing);
        builder.AddComponentParameter(4, "Value", value);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(6, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    private static void AddRequiredValidator(RenderTreeBuilder builder, string component, string text)
    {
        // The region restarts sequence numbering, so the validator's numbers 0 to 3 don't collide
        // with those AddText already used in the same row builder.
        builder.OpenRegion(8);
        builder.OpenComponent<RadzenRequiredValidator>(0);
        builder.AddComponentParameter(1, "Component", component);
        builder.AddComponentParameter(2, "Text", text);
        // Popup false shows the message inline under the field instead of as a popup.
        builder.AddComponentParameter(3, "Popup", false);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
