/*
 * Renders the edit and view form for a DailyNitrogenGenerator record inside the shared DailyDialog
 * wrapper. It hands Item, CustomColumns, MenuAction and a derived viewing flag to the wrapper, and
 * supplies its own field rows as ChildContent. Each field is bound two-way through Value,
 * ValueChanged and ValueExpression, so edits are written straight into the Item instance the
 * parent passed in. Every input is disabled when MenuAction is the View action, and the date is
 * also locked once the record has a positive Id. Required validators guard utility name, status
 * and remark by matching their Component parameter to the input's Name.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Models;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LivingQuartersUtilitiesAndOthers;

public class NitrogenGeneratorDialog : ComponentBase, IDailyDialog<DailyNitrogenGenerator>
{
    /// <summary>
    /// The ValueChanged callbacks below mutate this object in place, so the caller's instance holds
    /// the edits. It must be non-null, because BuildFields reads its properties on every render.
    /// </summary>
    [Parameter]
    public DailyNitrogenGenerator Item { get; set; } = default!;

    /// <summary>
    /// Kept as an int and compared against the MenuAction enum through a cast. Only the View value
    /// changes behaviour in this component.
    /// </summary>
    [Parameter]
    public int MenuAction { get; set; } = default!;

    [Parameter]
    public IEnumerable<CustomColumn>? CustomColumns { get; set; }

    /// <summary>
    /// Recomputed on each read, so a new MenuAction value takes effect on the next render without
    /// any extra state.
    /// </summary>
    bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers here and in BuildFields are fixed literals. Blazor's diffing relies
        // on each number staying tied to the same position across renders, so a new field needs
        // fresh, unused numbers.
        builder.OpenComponent<DailyDialog<DailyNitrogenGenerator>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // BuildFields is passed as a RenderFragment rather than called here, so DailyDialog
        // decides where the field rows appear inside its own markup.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Every field follows the same layout: a row div, a col-4 label and a col-8 input. Each
    /// field's sequence numbers start a new block at 10, 40, 70, 100 or 130, leaving gaps so
    /// numbers can be added without renumbering.
    /// </summary>
    private void BuildFields(RenderTreeBuilder content)
    {
        // Utility name
        content.OpenElement(10, "div");
        content.AddAttribute(11, "class", "row py-2");
        content.OpenElement(12, "div");
        content.AddAttribute(13, "class", "col-4 align-items-center d-flex");
        content.OpenComponent<RadzenLabel>(14);
        content.AddComponentParameter(15, "class", "dialogTextSize");
        content.AddComponentParameter(16, "Text", "Utility Name");
        content.CloseComponent();
        content.CloseElement();
        content.OpenElement(17, "div");
        content.AddAttribute(18, "class", "col-8");
        content.OpenComponent<RadzenAutoComplete>(19);
        // This Name must equal the validator's Component value further down. If one is renamed
        // without the other, the required check no longer finds this input.
        content.AddComponentParameter(20, "Name", "UtilityName");
        content.AddComponentParameter(21, "class", "w-100");
        content.AddComponentParameter(22, "Disabled", isViewing);
        content.AddComponentParameter(23, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        content.AddComponentParameter(24, "Placeholder", "Enter utility name...");
        content.AddComponentParameter(25, "TextProperty", "Name");
        content.AddComponentParameter(26, "Value", Item.UtilityName);
        // Creating the callback with this as receiver makes this component re-render after
        // Item.UtilityName is updated.
        content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.UtilityName = value));
        // ValueExpression tells the form which model property this input edits, so validation
        // state can be tracked against Item.UtilityName.
        content.AddComponentParameter(28, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Item.UtilityName));
        content.CloseComponent();
        content.OpenComponent<RadzenRequiredValidator>(29);
        content.AddComponentParameter(30, "Component", "UtilityName");
        content.AddComponentParameter(31, "Text", "Utility name is required");
        content.AddComponentParameter(32, "Popup", false);
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();

        // Status
        content.OpenElement(40, "div");
        content.AddAttribute(41, "class", "row py-2");
        content.OpenElement(42, "div");
        content.AddAttribute(43, "class", "col-4 align-items-center d-flex");
        content.OpenComponent<RadzenLabel>(44);
        content.AddComponentParameter(45, "class", "dialogTextSize");
        content.AddComponentParameter(46, "Text", "Status");
        content.CloseComponent();
        content.CloseElement();
        content.OpenElement(47, "div");
        content.AddAttribute(48, "class", "col-8");
        content.OpenComponent<RadzenDropDown<string>>(49);
        content.AddComponentParameter(50, "Name", "Status");
        content.AddComponentParameter(51, "Placeholder", "Status");
        content.AddComponentParameter(52, "Disabled", isViewing);
        // The dropdown options come from StatusFilter.Statuses, and the chosen string is stored
        // as-is in Item.Status.
        content.AddComponentParameter(53, "Data", StatusFilter.Statuses);
        content.AddComponentParameter(54, "Value", Item.Status);
        content.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
        content.AddComponentParameter(56, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Item.Status));
        content.CloseComponent();
        content.OpenComponent<RadzenRequiredValidator>(57);
        content.AddComponentParameter(58, "Component", "Status");
        content.AddComponentParameter(59, "Text", "Status is required");
        content.AddComponentParameter(60, "Popup", false);
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();

        // Oxygen percentage
        content.OpenElement(70, "div");
        content.AddAttribute(71, "class", "row py-2");
        content.OpenElement(72, "div");
        content.AddAttribute(73, "class", "col-4 align-items-center d-flex");
        content.OpenComponent<RadzenLabel>(74);
        content.AddComponentParameter(75, "class", "dialogTextSize");
        content.AddComponentParameter(76, "Text", "Oxygen %");
        content.CloseComponent();
        content.CloseElement();
        content.OpenElement(77, "div");
        content.AddAttribute(78, "class", "col-8");
        // The nullable decimal lets a cleared field store null. No required validator follows, so
        // the oxygen percentage may be left empty.
        content.OpenComponent<RadzenNumeric<decimal?>>(79);
        content.AddComponentParameter(80, "Name", "OxygenPercentage");
        content.AddComponentParameter(81, "class", "w-100");
        content.AddComponentParameter(82, "Disabled", isViewing);
        content.AddComponentParameter(83, "Placeholder", "Enter oxygen percentage ...");
        content.AddComponentParameter(84, "id", "OxygenPercentage");
        content.AddComponentParameter(85, "Value", Item.OxygenPercentage);
        content.AddComponentParameter(86, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Item.OxygenPercentage = value));
        content.AddComponentParameter(87, "ValueExpression", (System.Linq.Expressions.Expression<Func<decimal?>>)(() => Item.OxygenPercentage));
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();

        // Remarks
        content.OpenElement(100, "div");
        content.AddAttribute(101, "class", "row py-2");
        content.OpenElement(102, "div");
        content.AddAttribute(103, "class", "col-4 align-items-center d-flex");
        content.OpenComponent<RadzenLabel>(104);
        content.AddComponentParameter(105, "class", "dialogTextSize");
        content.AddComponentParameter(106, "Text", "Remarks");
        content.CloseComponent();
        content.CloseElement();
        content.OpenElement(107, "div");
        content.AddAttribute(108, "class", "col-8");
        // A text area allows multi-line remarks, and the data grid keeps their line breaks through
        // its pre-wrap styling.
        content.OpenComponent<RadzenTextArea>(109);
        content.AddComponentParameter(110, "Name", "Remark");
        content.AddComponentParameter(111, "class", "w-100");
        content.AddComponentParameter(112, "Placeholder", "Enter remark...");
        content.AddComponentParameter(113, "Disabled", isViewing);
        content.AddComponentParameter(114, "Value", Item.Remark);
        content.AddComponentParameter(115, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
        content.AddComponentParameter(116, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => Item.Remark));
        content.CloseComponent();
        content.OpenComponent<RadzenRequiredValidator>(117);
        content.AddComponentParameter(118, "Component", "Remark");
        content.AddComponentParameter(119, "Text", "Remark is required");
        content.AddComponentParameter(120, "Popup", false);
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();

        // Date
        content.OpenElement(130, "div");
        content.AddAttribute(131, "class", "row py-2");
        content.OpenElement(132, "div");
        content.AddAttribute(133, "class", "col-4 align-items-center d-flex");
        content.OpenComponent<RadzenLabel>(134);
        content.AddComponentParameter(135, "class", "dialogTextSize");
        content.AddComponentParameter(136, "Text", "Date");
        content.CloseComponent();
        content.CloseElement();
        content.OpenElement(137, "div");
        content.AddAttribute(138, "class", "col-8");
        // The non-nullable DateTime means the picker always carries a value and cannot be cleared
        // to null.
        content.OpenComponent<RadzenDatePicker<DateTime>>(139);
        content.AddComponentParameter(140, "class", "w-100");
        // Format "d" shows the short date pattern, and ShowTime false hides the time portion.
        content.AddComponentParameter(141, "DateFormat", "d");
        content.AddComponentParameter(142, "ShowTime", false);
        // The date is editable only while Id is 0 or less and the dialog is not in view mode. For
        // example, a record with Id 0 opened for editing has an enabled picker, but a record with
        // Id 15 has it disabled even in edit mode.
        content.AddComponentParameter(143, "Disabled", Item.Id > 0L || isViewing);
        // DateUI is boxed to object, which is the type of the picker's Value parameter.
        content.AddComponentParameter(144, "Value", (object)Item.DateUI);
        // Changes are written to DateUI; the grid's date column also displays DateUI.
        content.AddComponentParameter(145, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        content.AddComponentParameter(146, "ValueExpression", (System.Linq.Expressions.Expression<Func<DateTime>>)(() => Item.DateUI));
        content.CloseComponent();
        content.CloseElement();
        content.CloseElement();
    }
}
