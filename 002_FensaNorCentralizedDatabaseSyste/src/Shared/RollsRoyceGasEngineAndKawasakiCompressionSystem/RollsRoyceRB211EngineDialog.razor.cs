/*
 * Builds in C#, with no Razor markup, the dialog for one DailyRollsRoyceRB211Engine record. It
 * passes Item, CustomColumns, MenuAction and a derived viewing flag to the generic DailyDialog,
 * and supplies two Ant Design tabs of labelled input rows as its child content. Each input binds
 * to one Item property through a Value, ValueChanged and ValueExpression triple, so edits are
 * written straight back to the Item instance. Each row is wrapped in its own render-tree region,
 * which lets the row helpers reuse the same fixed sequence numbers. In view mode every input is
 * disabled.
 */
using System.Linq.Expressions;
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.RollsRoyceGasEngineAndKawasakiCompressionSystem;

/// <summary>
/// Holds no state of its own beyond its parameters; all edits go straight to the properties of
/// Item.
/// </summary>
public class RollsRoyceRB211EngineDialog : ComponentBase, IDailyDialog<DailyRollsRoyceRB211Engine>
{
    [Parameter]
    public DailyRollsRoyceRB211Engine Item { get; set; }

    [Parameter]
    public int MenuAction { get; set; }

    /// <summary>
    /// Recomputed on every access, so a new MenuAction parameter takes effect on the next render.
    /// It is true only when MenuAction equals Commons.MenuAction.View.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }

    /// <summary>
    /// Sequence numbers are constant literals, as Blazor's diffing expects. The tab content is
    /// handed over as a delegate, so DailyDialog decides where it is rendered.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DailyDialog<DailyRollsRoyceRB211Engine>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The cast turns the method group into a RenderFragment delegate, because the attribute
        // value parameter is typed as object.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildTabs);
        builder.CloseComponent();
    }

    private void BuildTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(0);
        builder.AddComponentParameter(1, "DefaultActiveKey", "1");
        builder.AddComponentParameter(2, "Animated", true);
        // The tabs are added inside this fragment, which the Tabs component renders as its child
        // content.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(tabs =>
        {
            AddTabPane(tabs, 0, "1", "Page 1", BuildFirstPage);
            AddTabPane(tabs, 1, "2", "Page 2", BuildSecondPage);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// OpenRegion gives each pane its own sequence scope. Both panes can therefore use 0 to 3
    /// internally, while the caller tells them apart only by the outer sequence, 0 or 1.
    /// </summary>
    private static void AddTabPane(RenderTreeBuilder builder, int sequence, string key, string title, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<TabPane>(0);
        builder.AddComponentParameter(1, "Key", key);
        // The tab header is emitted as markup content with the title wrapped in a span.
        builder.AddAttribute(2, "TabTemplate", (RenderFragment)(template => template.AddMarkupContent(0, $"<span>{title}</span>")));
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// The Name row is written inline, not through a helper, because it uses an autocomplete with a
    /// required validator. It takes region 0 and the numeric rows take 1 to 6.
    /// </summary>
    private void BuildFirstPage(RenderTreeBuilder builder)
    {
        builder.OpenRegion(0);
        OpenRow(builder, "Name");
        builder.OpenComponent<RadzenAutoComplete>(10);
        builder.AddComponentParameter(11, "Name", "RollsRoyceRB211EngineName");
        builder.AddComponentParameter(12, "class", "w-100");
        builder.AddComponentParameter(13, "Disabled", isViewing);
        builder.AddComponentParameter(14, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(15, "Placeholder", "Enter name...");
        builder.AddComponentParameter(16, "TextProperty", "Name");
        // Value, ValueChanged and ValueExpression together form a two-way binding. The expression
        // identifies the bound field for form validation.
        builder.AddComponentParameter(17, "Value", Item.RollsRoyceRB211EngineName);
        builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.RollsRoyceRB211EngineName = value));
        builder.AddComponentParameter(19, "ValueExpression", (Expression<Func<string>>)(() => Item.RollsRoyceRB211EngineName));
        builder.CloseComponent();
        // The validator finds its input by Name, so this string must stay identical to the Name
        // given at sequence 11. It uses sequences 20 to 23, after the autocomplete's 10 to 19.
        AddRequiredValidator(builder, 20, "RollsRoyceRB211EngineName", "Name is required");
        CloseRow(builder);
        builder.CloseRegion();

        // Each call passes the current value, a setter lambda and an expression for the same Item
        // property. All three must refer to the same property, or edits and validation go to
        // different fields.
        AddNumericRow(builder, 1, "GG N1", "GGN1", "Enter GG N1 ...", Item.GGN1, value => Item.GGN1 = value, () => Item.GGN1);
        AddNumericRow(builder, 2, "GG N2", "GGN2", "Enter GG N2 ...", Item.GGN2, value => Item.GGN2 = value, () => Item.GGN2);
        AddNumericRow(builder, 3, "PT N3", "PTN3", "Enter PT N3 ...", Item.PTN3, value => Item.PTN3 = value, () => Item.PTN3);
        AddNumericRow(builder, 4, "GG CT Brg L.O ΔP", "GGCTBrgLO", "Enter GG CT Brg L.O ...", Item.GGCTBrgLO, value => Item.GGCTBrgLO = value, () => Item.GGCTBrgLO);
        AddNumericRow(builder, 5, "T6 (732)", "T6", "Enter T6 (732) ...", Item.T6, value => Item.T6 = value, () => Item.T6);
        AddNumericRow(builder, 6, "CDP", "CDP", "Enter CDP ...", Item.CDP, value => Item.CDP = value, () => Item.CDP);
    }

    /// <summary>
    /// Rows use regions 0 to 8. Only the two sample-colour text areas on this page carry required
    /// validators.
    /// </summary>
    private void BuildSecondPage(RenderTreeBuilder builder)
    {
        AddNumericRow(builder, 0, "GG Air Intake ΔP", "GGAirIntake", "Enter GG air intake ...", Item.GGAirIntake, value => Item.GGAirIntake = value, () => Item.GGAirIntake);
        AddNumericRow(builder, 1, "Running Hours", "RunningHours", "Enter running hours ...", Item.RunningHours, value => Item.RunningHours = value, () => Item.RunningHours);
        AddNumericRow(builder, 2, "Start Attempt", "StartAttempt", "Enter start attempt ...", Item.StartAttempt, value => Item.StartAttempt = value, () => Item.StartAttempt);
        AddNumericRow(builder, 3, "Successful Starts", "SuccessfulStarts", "Enter successful starts ...", Item.SuccessfulStarts, value => Item.SuccessfulStarts = value, () => Item.SuccessfulStarts);
        AddTextAreaRow(builder, 4, "DE Sample Colour", "DESampleColour", "Enter DE sample colour...", "DE sample colour is required", Item.DESampleColour, value => Item.DESampleColour = value, () => Item.DESampleColour);
        AddTextAreaRow(builder, 5, "NDE Sample Colour", "NDESampleColour", "Enter NDE sample colour...", "NDE sample colour is required", Item.NDESampleColour, value => Item.NDESampleColour = value, () => Item.NDESampleColour);
        // The wash date is disabled only in view mode.
        AddDateRow(builder, 6, "Turbine Wash Date", isViewing, Item.TurbineWashDateUI, value => Item.TurbineWashDateUI = value, () => Item.TurbineWashDateUI);
        AddNumericRow(builder, 7, "Turbine Wash Running Hours", "TurbineWashRunnningHours", "Enter turbine wash running hours ...", Item.TurbineWashRunnningHours, value => Item.TurbineWashRunnningHours = value, () => Item.TurbineWashRunnningHours);
        // The record date also becomes read-only once Item.Id is positive. For example, editing a
        // record with Id 5 shows the date disabled, while a new record with Id 0 can still set it.
        AddDateRow(builder, 8, "Date", Item.Id > 0 || isViewing, Item.DateUI, value => Item.DateUI = value, () => Item.DateUI);
    }

    /// <summary>
    /// TValue is inferred from the bound property's type and becomes the numeric component's
    /// generic argument. The name is used for both Name and id.
    /// </summary>
    private void AddNumericRow<TValue>(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, label);
        builder.OpenComponent<RadzenNumeric<TValue>>(10);
        builder.AddComponentParameter(11, "Name", name);
        builder.AddComponentParameter(12, "class", "w-100");
        builder.AddComponentParameter(13, "Disabled", isViewing);
        builder.AddComponentParameter(14, "Placeholder", placeholder);
        builder.AddComponentParameter(15, "id", name);
        builder.AddComponentParameter(16, "Value", value);
        // Creating the callback with this as receiver makes this component re-render after the
        // setter runs.
        builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(18, "ValueExpression", valueExpression);
        builder.CloseComponent();
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Same row layout as the numeric rows, plus a required validator. The validator is tied to the
    /// text area through the shared name, so the same string must be used for both.
    /// </summary>
    private void AddTextAreaRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, string requiredText, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, label);
        builder.OpenComponent<RadzenTextArea>(10);
        builder.AddComponentParameter(11, "Name", name);
        builder.AddComponentParameter(12, "class", "w-100");
        builder.AddComponentParameter(13, "Placeholder", placeholder);
        builder.AddComponentParameter(14, "Disabled", isViewing);
        builder.AddComponentParameter(15, "Value", value);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(17, "ValueExpression", valueExpression);
        builder.CloseComponent();
        AddRequiredValidator(builder, 20, name, requiredText);
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Takes the disabled flag from the caller instead of isViewing, so each date can have its own
    /// lock rule. Dates are shown without a time part and in the short date format.
    /// </summary>
    private void AddDateRow(RenderTreeBuilder builder, int sequence, string label, bool disabled, DateTime value, Action<DateTime> setValue, Expression<Func<DateTime>> valueExpression)
    {
        builder.OpenRegion(sequence);
        OpenRow(builder, label);
        builder.OpenComponent<RadzenDatePicker<DateTime>>(10);
        builder.AddComponentParameter(11, "class", "w-100");
        builder.AddComponentParameter(12, "DateFormat", "d");
        builder.AddComponentParameter(13, "ShowTime", false);
        builder.AddComponentParameter(14, "Disabled", disabled);
        builder.AddComponentParameter(15, "Value", (object)value);
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create(this, setValue));
        builder.AddComponentParameter(17, "ValueExpression", valueExpression);
        builder.CloseComponent();
        CloseRow(builder);
        builder.CloseRegion();
    }

    /// <summary>
    /// Uses sequences from sequence to sequence + 3. Callers pass 20 so these stay clear of the
    /// input component's 10 to 19 inside the same region.
    /// </summary>
    private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
    {
        builder.OpenComponent<RadzenRequiredValidator>(sequence);
        builder.AddComponentParameter(sequence + 1, "Component", component);
        builder.AddComponentParameter(sequence + 2, "Text", text);
        builder.AddComponentParameter(sequence + 3, "Popup", false);
        builder.CloseComponent();
    }

    /// <summary>
    /// Leaves two elements open, the outer row div and the col-8 value cell. The caller must add
    /// its input next and then call CloseRow. Sequences 0 to 8 are used here, so the caller's input
    /// starts at 10 within the same region.
    /// </summary>
    private static void OpenRow(RenderTreeBuilder builder, string label)
    {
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
    }

    /// <summary>
    /// Closes the value cell and then the row div opened by OpenRow; calling it without a matching
    /// OpenRow unbalances the render tree.
    /// </summary>
    private static void CloseRow(RenderTreeBuilder builder)
    {
        builder.CloseElement();
        builder.CloseElement();
    }
}
