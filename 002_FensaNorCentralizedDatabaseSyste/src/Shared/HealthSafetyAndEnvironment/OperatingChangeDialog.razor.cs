/*
 * Builds by hand the Blazor render tree for a dialog that edits or views one daily operating
 * change record. BuildRenderTree wraps everything in a DailyDialog component, passing it the item,
 * the custom columns, the menu action and a viewing flag, and hands it BuildFields as child
 * content. BuildFields lays out six labelled rows, each made by BuildRow around a fragment from
 * RequiredTextInput or DatePicker. Those fragments read and write Item through lambdas, so Item
 * must be set whenever the child content renders.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment;

public class OperatingChangeDialog : ComponentBase, IDailyDialog<DailyOperatingChange>
{
    [Parameter]
    public DailyOperatingChange? Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; } = new();

    [Parameter]
    public IEnumerable<CustomColumn>? CustomColumns { get; set; }

    /// <summary>
    /// True only when MenuAction equals the View member of the enum; any other value leaves the
    /// inputs editable.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyOperatingChange>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The cast turns the method group into a RenderFragment, so DailyDialog decides where and
        // when the fields render.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        BuildRow(builder, 0, "Tag Name",
            RequiredTextInput<RadzenAutoComplete>("TagName", "Enter name...", Item.TagName,
                value => Item.TagName = value, () => Item.TagName, "Name is required"));

        BuildRow(builder, 1, "Raised Date",
            DatePicker(isViewing, Item.RaisedDateUI,
                value => Item.RaisedDateUI = value, () => Item.RaisedDateUI));

        BuildRow(builder, 2, "Expired Date",
            DatePicker(isViewing, Item.ExpiredDateUI,
                value => Item.ExpiredDateUI = value, () => Item.ExpiredDateUI));

        BuildRow(builder, 3, "Reference Number",
            RequiredTextInput<RadzenTextArea>("ReferenceNumber", "Enter reference number...", Item.ReferenceNumber,
                value => Item.ReferenceNumber = value, () => Item.ReferenceNumber, "Reference number is required"));

        BuildRow(builder, 4, "Remarks",
            RequiredTextInput<RadzenTextArea>("Remark", "Enter remark...", Item.Remark,
                value => Item.Remark = value, () => Item.Remark, "Remark is required"));

        // Date locks for an existing record (Id above zero) as well as in view mode. For example,
        // editing an item with Id 7 disables it, while a new item with Id 0 can still pick its
        // date.
        BuildRow(builder, 5, "Date",
            DatePicker(Item.Id > 0L || isViewing, Item.DateUI,
                value => Item.DateUI = value, () => Item.DateUI));
    }

    private static void BuildRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment input)
    {
        // The region gives each row its own sequence space, so the repeated inner numbers 0 to 9
        // stay distinct across the six rows when Blazor compares render trees.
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
        builder.AddContent(9, input);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Pairs the input with a RadzenRequiredValidator whose Component is the same name, so the
    /// validator finds the input by that name. Popup false shows the message inline under the
    /// field.
    /// </summary>
    private RenderFragment RequiredTextInput<TComponent>(string name, string placeholder, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression, string requiredText)
        where TComponent : IComponent => builder =>
    {
        builder.OpenComponent<TComponent>(0);
        builder.AddComponentParameter(1, "Name", name);
        builder.AddComponentParameter(2, "class", "w-100");
        builder.AddComponentParameter(3, "Placeholder", placeholder);
        builder.AddComponentParameter(4, "Disabled", isViewing);
        builder.AddComponentParameter(5, "Value", value);
        // Using this as the callback receiver makes the dialog re-render after the setter runs.
        // ValueExpression tells the validation system which property the input is bound to.
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddComponentParameter(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
        builder.OpenComponent<RadzenRequiredValidator>(8);
        builder.AddComponentParameter(9, "Component", name);
        builder.AddComponentParameter(10, "Text", requiredText);
        builder.AddComponentParameter(11, "Popup", false);
        builder.CloseComponent();
    };

    /// <summary>
    /// Generic over TValue so the picker matches whatever type the UI date properties have. Format
    /// "d" with ShowTime false shows a short date only.
    /// </summary>
    private RenderFragment DatePicker<TValue>(bool disabled, TValue value,
        Action<TValue> setValue, Expression<Func<TValue>> valueExpression) => builder =>
    {
        builder.OpenComponent<RadzenDatePicker<TValue>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "DateFormat", "d");
        builder.AddComponentParameter(3, "ShowTime", false);
        builder.AddComponentParameter(4, "Disabled", disabled);
        // Boxing to object? lets the generic value pass through the object-typed parameter
        // overload.
        builder.AddComponentParameter(5, "Value", (object?)value);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
        builder.AddComponentParameter(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    };
}
