/*
 * Builds, in C# rather than Razor markup, the edit form for one daily de-oiler injection record
 * and passes it to the shared DailyDialog component as its child content. The outer render hands
 * over the record, the custom columns, the menu action and a viewing flag. BuildFields then emits
 * one labelled row per property: OpenField and CloseField wrap an input that is bound two-way to
 * Item. Every input is disabled in View mode. Injection status and injection point carry required
 * validators, and the date is also locked once the record has an Id.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
 
namespace FensaNor.CentralizedDatabaseSystem.Shared.ProducedWaterTreatmentSystemManagement;
 
public class DeOilerInjectionDialog : ComponentBase, IDailyDialog<DailyDeOilerInjection>
{
    [Parameter]
    public DailyDeOilerInjection Item { get; set; }
 
    [Parameter]
    public int MenuAction { get; set; }
 
    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }
 
    /// <summary>
    /// Computed from MenuAction on every read, so a new MenuAction parameter takes effect on the
    /// next render without any stored state.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyDeOilerInjection>>(0);
        builder.AddAttribute(1, "Item", Item);
        builder.AddAttribute(2, "CustomColumns", CustomColumns);
        builder.AddAttribute(3, "MenuAction", MenuAction);
        builder.AddAttribute(4, "IsViewing", isViewing);
        // The cast turns BuildFields into the ChildContent fragment, so DailyDialog places the
        // fields inside its own layout. The delegate still closes over this component, so the
        // bindings write into this instance's Item.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each field block starts at a fixed number with gaps that fit its helpers' offsets. For
    /// example, OpenField at 40 takes 40–48, the text box at 50 takes 50–57 and the validator at 60
    /// takes 60–63, so no ranges collide. When adding a field, keep the numbers constant and
    /// non-overlapping so that render diffing stays correct.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        OpenField(builder, 10, "Injection Status");
        builder.OpenComponent<RadzenDropDown<string>>(20);
        builder.AddAttribute(21, "Name", "InjectionStatus");
        builder.AddAttribute(22, "class", "w-100");
        builder.AddAttribute(23, "Data", StatusFilter.Statuses);
        builder.AddAttribute(24, "Disabled", isViewing);
        builder.AddAttribute(25, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddAttribute(26, "Placeholder", "Enter injection status...");
        builder.AddAttribute(27, "Value", Item.InjectionStatus);
        // Writes the chosen status straight into Item. Because the callback is created with this
        // as receiver, the component re-renders afterwards.
        builder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.InjectionStatus = value));
        // Tells the input which model property it edits, so that validation can associate messages
        // with this field.
        builder.AddAttribute(29, "ValueExpression", (Expression<Func<string>>)(() => Item.InjectionStatus));
        builder.CloseComponent();
        // The component string must equal the Name given to the input above, or the validator has
        // no target.
        AddRequiredValidator(builder, 30, "InjectionStatus", "Injection status is required");
        CloseField(builder);

        OpenField(builder, 40, "Injection Point");
        AddTextBox(builder, 50, "InjectionPoint", "Enter injection point...", Item.InjectionPoint, value => Item.InjectionPoint = value, () => Item.InjectionPoint);
        AddRequiredValidator(builder, 60, "InjectionPoint", "Injection point is required");
        CloseField(builder);

        OpenField(builder, 70, "Today's Level");
        AddNumeric<decimal?>(builder, 80, "TodayLevel", "Enter today's level...", Item.TodayLevel, value => Item.TodayLevel = value, () => Item.TodayLevel);
        CloseField(builder);

        OpenField(builder, 100, "Yesterday's Level");
        AddNumeric<decimal?>(builder, 110, "YesterdayLevel", "Enter yesterday's level...", Item.YesterdayLevel, value => Item.YesterdayLevel = value, () => Item.YesterdayLevel);
        CloseField(builder);

        OpenField(builder, 130, "Level Drop");
        AddNumeric<decimal?>(builder, 140, "LevelDrop", "Enter level drop...", Item.LevelDrop, value => Item.LevelDrop = value, () => Item.LevelDrop);
        CloseField(builder);

        OpenField(builder, 160, "Pump Stroke / Min");
        AddTextBox(builder, 170, "PumpStroke", "Enter pump stroke...", Item.PumpStroke, value => Item.PumpStroke = value, () => Item.PumpStroke);
        CloseField(builder);

        OpenField(builder, 190, "Pump Discharge (I/d)");
        AddTextBox(builder, 200, "PumpDischarge", "Enter pump discharge...", Item.PumpDischarge, value => Item.PumpDischarge = value, () => Item.PumpDischarge);
        CloseField(builder);

        OpenField(builder, 220, "Tote Tank");
        AddNumeric<int?>(builder, 230, "TotalTank", "Enter tote tank...", Item.TotalTank, value => Item.TotalTank = value, () => Item.TotalTank);
        CloseField(builder);

        OpenField(builder, 250, "Drums");
        AddNumeric<int?>(builder, 260, "Drums", "Enter drums...", Item.Drums, value => Item.Drums = value, () => Item.Drums);
        CloseField(builder);

        OpenField(builder, 280, "Date");
        builder.OpenComponent<RadzenDatePicker<DateTime>>(290);
        builder.AddAttribute(291, "class", "w-100");
        builder.AddAttribute(292, "DateFormat", "d");
        builder.AddAttribute(293, "ShowTime", false);
        // The date can be picked only for records that are not saved yet (Id 0 or less) and never
        // in view mode. An existing record with Id 5 therefore keeps its date even while it is
        // being edited.
        builder.AddAttribute(294, "Disabled", Item.Id > 0L || isViewing);
        builder.AddAttribute(295, "Value", (object)Item.DateUI);
        builder.AddAttribute(296, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        builder.AddAttribute(297, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
        builder.CloseComponent();
        CloseField(builder);
    }

    /// <summary>
    /// Leaves two elements open, the outer row div and the col-8 value div, so the caller must emit
    /// its input and then call CloseField. It consumes sequence through sequence+8, so the next
    /// call needs a start at least 9 higher.
    /// </summary>
    private static void OpenField(RenderTreeBuilder builder, int sequence, string label)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "row py-2");
        builder.OpenElement(sequence + 2, "div");
        builder.AddAttribute(sequence + 3, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(sequence + 4);
        builder.AddAttribute(sequence + 5, "class", "dialogTextSize");
        builder.AddAttribute(sequence + 6, "Text", label);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(sequence + 7, "div");
        builder.AddAttribute(sequence + 8, "class", "col-8");
    }

    /// <summary>
    /// Closes the col-8 value div first and then the row div, matching the nesting that OpenField
    /// left open.
    /// </summary>
    private static void CloseField(RenderTreeBuilder builder)
    {
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Shared by the plain text fields. It uses sequence through sequence+7, and the Name it sets
    /// is what AddRequiredValidator refers to.
    /// </summary>
    private void AddTextBox(RenderTreeBuilder builder, int sequence, string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<RadzenTextBox>(sequence);
        builder.AddAttribute(sequence + 1, "Name", name);
        builder.AddAttribute(sequence + 2, "class", "w-100");
        builder.AddAttribute(sequence + 3, "Disabled", isViewing);
        builder.AddAttribute(sequence + 4, "Placeholder", placeholder);
        builder.AddAttribute(sequence + 5, "Value", value);
        builder.AddAttribute(sequence + 6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddAttribute(sequence + 7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// The generic TValue lets one helper serve both the decimal? level fields and the int? count
    /// fields, with the RadzenNumeric type matching the bound property.
    /// </summary>
    private void AddNumeric<TValue>(RenderTreeBuilder builder, int sequence, string name, string placeholder, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
    {
        builder.OpenComponent<RadzenNumeric<TValue>>(sequence);
        builder.AddAttribute(sequence + 1, "Name", name);
        builder.AddAttribute(sequence + 2, "class", "w-100");
        builder.AddAttribute(sequence + 3, "Placeholder", placeholder);
        builder.AddAttribute(sequence + 4, "Disabled", isViewing);
        builder.AddAttribute(sequence + 5, "Value", value);
        builder.AddAttribute(sequence + 6, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddAttribute(sequence + 7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// With Popup false, the message appears inline under the input rather than as a popup. The
    /// helper uses sequence through sequence+3.
    /// </summary>
    private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
    {
        builder.OpenComponent<RadzenRequiredValidator>(sequence);
        builder.AddAttribute(sequence + 1, "Component", component);
        builder.AddAttribute(sequence + 2, "Text", text);
        builder.AddAttribute(sequence + 3, "Popup", false);
        builder.CloseComponent();
    }
}
