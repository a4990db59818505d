/*
 * Supplies the edit form for one DailyCommunicationSystem inside the shared DailyDialog shell: a
 * required remark text area and a date picker. The inputs write straight into the Item that is
 * passed in, so edits land on the caller's object and this component has no save step of its own.
 * In view mode both inputs are disabled. The date also stays fixed once the item has a positive
 * Id.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CommunicationSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CommunicationSystem;

public class CommunicationSystemDialog : ComponentBase, IDailyDialog<DailyCommunicationSystem>
{
    [Parameter] public DailyCommunicationSystem Item { get; set; } = null!;
    [Parameter] public int MenuAction { get; set; }
    [Parameter] public IEnumerable<CustomColumn>? CustomColumns { get; set; }
    /// <summary>
    /// True only when the int MenuAction equals the View enum value; any other action value leaves
    /// the inputs editable.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyCommunicationSystem>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        // Passed down so that the shell and the inputs here use the same view-mode decision.
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(6, "div");
            content.AddAttribute(7, "class", "row py-2");
            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(10);
            content.AddComponentParameter(11, "class", "dialogTextSize");
            content.AddComponentParameter(12, "Text", "Remarks");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(13, "\n            ");
            content.OpenElement(14, "div");
            content.AddAttribute(15, "class", "col-8");
            content.OpenComponent<RadzenTextArea>(16);
            // The validator below refers to this Name through its Component value "Remark";
            // renaming one without the other unlinks the validation.
            content.AddComponentParameter(17, "Name", "Remark");
            content.AddComponentParameter(18, "class", "w-100");
            content.AddComponentParameter(19, "Placeholder", "Enter remark...");
            content.AddComponentParameter(20, "Disabled", isViewing);
            content.AddComponentParameter(21, "Rows", 10);
            content.AddComponentParameter(22, "Cols", 100);
            // Caps remarks at 5000 characters; the cast to long? matches the type of this
            // parameter.
            content.AddComponentParameter(23, "MaxLength", (long?)5000L);
            content.AddComponentParameter(24, "Value", Item.Remark);
            // Writes the edited text straight into Item.Remark.
            content.AddComponentParameter(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            // Gives form validation the identity of the bound field.
            content.AddComponentParameter(26, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            content.CloseComponent();
            content.AddMarkupContent(27, "\n                ");
            content.OpenComponent<RadzenRequiredValidator>(28);
            content.AddComponentParameter(29, "Component", "Remark");
            content.AddComponentParameter(30, "Text", "Remark is required");
            // With Popup false, the message appears inline under the text area and not in a popup.
            content.AddComponentParameter(31, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();

            content.AddMarkupContent(32, "\n        ");

            content.OpenElement(33, "div");
            content.AddAttribute(34, "class", "row py-2");
            content.OpenElement(35, "div");
            content.AddAttribute(36, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(37);
            content.AddComponentParameter(38, "class", "dialogTextSize");
            content.AddComponentParameter(39, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(40, "\n            ");
            content.OpenElement(41, "div");
            content.AddAttribute(42, "class", "col-8");
            content.OpenComponent<RadzenDatePicker<DateTime>>(43);
            content.AddComponentParameter(44, "class", "w-100");
            // "d" is the culture's short date pattern, and because ShowTime is false only the day
            // is picked.
            content.AddComponentParameter(45, "DateFormat", "d");
            content.AddComponentParameter(46, "ShowTime", false);
            // Locked for stored items (Id above zero) and in view mode; for example, a new item
            // with Id 0 outside view mode gets an editable date.
            content.AddComponentParameter(47, "Disabled", Item.Id > 0 || isViewing);
            // The Value parameter takes an object, so DateUI is boxed here.
            content.AddComponentParameter(48, "Value", (object)Item.DateUI);
            // Writes the picked date straight into Item.DateUI.
            content.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            content.AddComponentParameter(50, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
