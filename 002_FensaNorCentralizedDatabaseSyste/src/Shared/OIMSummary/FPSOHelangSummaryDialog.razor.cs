/*
 * Renders the add/edit/view dialog for a DailyFPSOHelangSummary by wrapping the shared DailyDialog
 * component and forwarding the item, custom columns, menu action and view flag to it. The render
 * tree is built by hand. Its child content adds a required Remarks text area and a Date picker,
 * separated by blank spacer rows. Both inputs write straight back into the Item parameter through
 * ValueChanged callbacks, so edits change the passed-in object itself. View mode disables both
 * inputs, and the date is also locked once the item has a positive Id.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.OIMSummaries;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.OIMSummary;
public class FPSOHelangSummaryDialog : ComponentBase, IDailyDialog<DailyFPSOHelangSummary>
{
    /// <summary>
    /// Static markup for a label/value row with nothing in either column; it is added twice in a
    /// row to make vertical space between the inputs.
    /// </summary>
    private const string EmptyRow = "<div class=\"row py-2\"><div class=\"col-4 align-items-center d-flex\"></div>\n            <div class=\"col-8\"></div></div>\n        ";

    [Parameter]
    public DailyFPSOHelangSummary Item { get; set; }
    [Parameter]
    public int MenuAction { get; set; }
    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }
    /// <summary>
    /// True only when MenuAction equals the View value of the MenuAction enum; it is passed to
    /// DailyDialog as IsViewing and disables both inputs.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers run from 0 to 54, each a fixed literal that is unique within this
        // method, so the renderer can match elements between renders; keep them constant when
        // adding markup.
        builder.OpenComponent<DailyDialog<DailyFPSOHelangSummary>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // This fragment runs on every render, so each input reads the current Item values when it
        // is drawn.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            content.AddMarkupContent(6, EmptyRow);
            content.AddMarkupContent(7, EmptyRow);

            content.OpenElement(8, "div");
            content.AddAttribute(9, "class", "row py-2");
            content.OpenElement(10, "div");
            content.AddAttribute(11, "class", "col-4 align-items-center d-flex");
            content.OpenComponent<RadzenLabel>(12);
            content.AddComponentParameter(13, "class", "dialogTextSize");
            content.AddComponentParameter(14, "Text", "Remarks");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(15, "\n            ");
            content.OpenElement(16, "div");
            content.AddAttribute(17, "class", "col-8");
            content.OpenComponent<RadzenTextArea>(18);
            // The validator below finds this text area through this name, so a change here must
            // also be made in its Component parameter.
            content.AddComponentParameter(19, "Name", "Remark");
            content.AddComponentParameter(20, "class", "w-100");
            content.AddComponentParameter(21, "Placeholder", "Enter remark...");
            content.AddComponentParameter(22, "MaxLength", (long?)10000L);
            content.AddComponentParameter(23, "Disabled", isViewing);
            content.AddComponentParameter(24, "Rows", 10);
            content.AddComponentParameter(25, "Cols", 100);
            // Item is dereferenced here, so the dialog must receive a non-null Item before it
            // renders.
            content.AddComponentParameter(26, "Value", Item.Remark);
            content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Remark = value));
            // The expression names Item.Remark as the bound field, which the form's validation
            // uses to attach messages to it.
            content.AddComponentParameter(28, "ValueExpression", (Expression<Func<string>>)(() => Item.Remark));
            content.CloseComponent();
            content.AddMarkupContent(29, "\n                ");
            content.OpenComponent<RadzenRequiredValidator>(30);
            content.AddComponentParameter(31, "Component", "Remark");
            content.AddComponentParameter(32, "Text", "Remark is required");
            // With Popup false, the "Remark is required" message appears inline under the text
            // area.
            content.AddComponentParameter(33, "Popup", false);
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
            content.AddMarkupContent(34, "\n        ");

            content.AddMarkupContent(35, EmptyRow);
            content.AddMarkupContent(36, EmptyRow);

            content.OpenElement(37, "div");
            content.AddAttribute(38, "class", "row py-2");
            content.OpenElement(39, "div");
            content.AddAttribute(40, "class", "col-4 align-items-center d-flex h-50");
            content.OpenComponent<RadzenLabel>(41);
            content.AddComponentParameter(42, "class", "dialogTextSize");
            content.AddComponentParameter(43, "Text", "Date");
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(44, "\n            ");
            content.OpenElement(45, "div");
            content.AddAttribute(46, "class", "col-8");
            content.OpenComponent<RadzenDatePicker<DateTime>>(47);
            content.AddComponentParameter(48, "class", "w-100");
            content.AddComponentParameter(49, "DateFormat", "d");
            content.AddComponentParameter(50, "ShowTime", false);
            // The date can be edited only for unsaved items that are not being viewed: Id 0 leaves
            // it editable, while Id 7 locks it.
            content.AddComponentParameter(51, "Disabled", Item.Id > 0 || isViewing);
            content.AddComponentParameter(52, "Value", (object)Item.DateUI);
            // A picked date is written to Item.DateUI at once.
            content.AddComponentParameter(53, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            content.AddComponentParameter(54, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            content.CloseComponent();
            content.CloseElement();
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
