/*
 * Builds the input rows for editing one DailyWellHeadAndSeparationSystem and places them inside a
 * DailyDialog. BuildRenderTree passes Item, CustomColumns, MenuAction and the derived viewing flag
 * to DailyDialog, and gives it BuildFields as its ChildContent, so the dialog wraps these rows.
 * BuildFields lays out eight labelled rows through AddRow. Each row's input is a RenderFragment
 * from NumericField, AutoCompleteField, StatusField or DateField, and each binds Value,
 * ValueChanged and ValueExpression to one property of Item, so edits are written straight into
 * Item. Item must be set before rendering, because every field dereferences it.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHeadAndSeparationSystem;

public class WellHeadAndSeparationSystemDialog : ComponentBase, IDailyDialog<DailyWellHeadAndSeparationSystem>
{
    [Parameter]
    public DailyWellHeadAndSeparationSystem? Item { get; set; }
    [Parameter]
    public int MenuAction { get; set; }

    [Parameter]
    public IEnumerable<CustomColumn>? CustomColumns { get; set; }

    /// <summary>
    /// True only when MenuAction equals the View member of Commons.MenuAction. DailyDialog receives
    /// it, and every field here also uses it for its Disabled parameter.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed literals, so Blazor's diff matches the same frames on
        // every render.
        builder.OpenComponent<DailyDialog<DailyWellHeadAndSeparationSystem>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The cast turns the method group into the RenderFragment delegate that DailyDialog
        // renders as its body.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// Each row gets a distinct outer sequence from 0 to 7. Inside, AddRow opens a region, so all
    /// rows can reuse the same inner numbers.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        AddRow(builder, 0, "Station Recycle PV-2015 %",
            NumericField("StationRecyclePV2015", "Enter station recycle PV-2015 percentage ...",
                Item!.StationRecyclePV2015, value => Item!.StationRecyclePV2015 = value, () => Item!.StationRecyclePV2015));

        AddRow(builder, 1, "Station Recycle PV-2015 Control",
            AutoCompleteField("StationRecyclePV2015Control", "Enter station recycle PV-2015 control...", "Name",
                Item!.StationRecyclePV2015Control, value => Item!.StationRecyclePV2015Control = value, () => Item!.StationRecyclePV2015Control,
                "Control is required"));

        AddRow(builder, 2, "Production Separator V-2010 PV",
            NumericField("ProductionSeparatorV2010PV", "Enter production separator V-2010 PV ...",
                Item!.ProductionSeparatorV2010PV, value => Item!.ProductionSeparatorV2010PV = value, () => Item!.ProductionSeparatorV2010PV));

        AddRow(builder, 3, "Test Separator V-2000 PV",
            NumericField("TestSeparatorV2000PV", "Enter test separator V-2000 PV ...",
                Item!.TestSeparatorV2000PV, value => Item!.TestSeparatorV2000PV = value, () => Item!.TestSeparatorV2000PV));

        // Passing null for requiredText means no required validator is emitted for this field,
        // unlike the control field above.
        AddRow(builder, 4, "Say bolt Colour",
            AutoCompleteField("SayBoltColour", "Enter say bolt colour...", "SayBoltColour",
                Item!.SayBoltColour, value => Item!.SayBoltColour = value, () => Item!.SayBoltColour,
                null));

        // The method group converts to a RenderFragment and renders the status dropdown with its
        // own validator.
        AddRow(builder, 5, "Sand Filter S-0400 Status", StatusField);

        AddRow(builder, 6, "S-0400 ΔP (bar)",
            NumericField("S0400", "Enter S-0400 ΔP ...",
                Item!.S0400, value => Item!.S0400 = value, () => Item!.S0400));

        AddRow(builder, 7, "Date", DateField);
    }

    /// <summary>
    /// OpenRegion gives each row its own sequence-number space, so the fixed 0–9 numbers inside
    /// never clash between the eight rows. The label takes a col-4 column and the field takes
    /// col-8.
    /// </summary>
    private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment field)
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
        builder.AddContent(9, field);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// The returned fragment captures value when BuildFields runs. BuildFields runs again on each
    /// render, so the displayed value follows Item. setValue writes the edited value back into
    /// Item, and valueExpression identifies the bound property to Blazor's form machinery.
    /// </summary>
    private RenderFragment NumericField(string name, string placeholder, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
    {
        return builder =>
        {
            builder.OpenComponent<RadzenNumeric<decimal?>>(0);
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "class", "w-100");
            builder.AddComponentParameter(3, "Disabled", isViewing);
            builder.AddComponentParameter(4, "Placeholder", placeholder);
            builder.AddComponentParameter(5, "id", name);
            builder.AddComponentParameter(6, "Value", value);
            // Creating the callback with this as receiver makes this component re-render after the
            // new value is stored.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddComponentParameter(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };
    }

    /// <summary>
    /// textProperty names the property shown as text for each suggestion. When requiredText is
    /// non-null, a required validator is emitted after the input.
    /// </summary>
    private RenderFragment AutoCompleteField(string name, string placeholder, string textProperty, string? value, Action<string> setValue, Expression<Func<string>> valueExpression, string? requiredText)
    {
        return builder =>
        {
            builder.OpenComponent<RadzenAutoComplete>(0);
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "class", "w-100");
            builder.AddComponentParameter(3, "Disabled", isViewing);
            builder.AddComponentParameter(4, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(5, "Placeholder", placeholder);
            builder.AddComponentParameter(6, "TextProperty", textProperty);
            builder.AddComponentParameter(7, "Value", value);
            builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddComponentParameter(9, "ValueExpression", valueExpression);
            builder.CloseComponent();
            if (requiredText != null)
            {
                // Sequence 10 follows the input's last parameter. The validator finds the input by
                // name, so it is given the same string that was passed as the Name parameter
                // above.
                AddRequiredValidator(builder, 10, name, requiredText);
            }
        };
    }

    /// <summary>
    /// The options come from StatusFilter.Statuses, the same list the filter panel offers. The
    /// validator targets "SandFilterS0400Status", which matches the dropdown's Name.
    /// </summary>
    private void StatusField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDropDown<string>>(0);
        builder.AddComponentParameter(1, "Name", "SandFilterS0400Status");
        builder.AddComponentParameter(2, "Placeholder", "Sand Filter S-0400 Status");
        builder.AddComponentParameter(3, "Disabled", isViewing);
        builder.AddComponentParameter(4, "Data", StatusFilter.Statuses);
        builder.AddComponentParameter(5, "Value", Item!.SandFilterS0400Status);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item!.SandFilterS0400Status = value));
        builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<string>>)(() => Item!.SandFilterS0400Status));
        builder.CloseComponent();
        AddRequiredValidator(builder, 8, "SandFilterS0400Status", "Status is required");
    }

    private void DateField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDatePicker<DateTime>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "DateFormat", "d");
        builder.AddComponentParameter(3, "ShowTime", false);
        // The date locks once the record has a positive Id. For example, a new item with Id 0
        // stays editable unless the dialog is viewing, while Id 5 is always disabled.
        builder.AddComponentParameter(4, "Disabled", Item!.Id > 0L || isViewing);
        builder.AddComponentParameter(5, "Value", (object)Item!.DateUI);
        builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item!.DateUI = value));
        builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<DateTime>>)(() => Item!.DateUI));
        builder.CloseComponent();
    }

    /// <summary>
    /// The region keeps the validator's fixed sequence numbers independent of the caller's.
    /// Component must equal the Name of the input being checked, and Popup false shows the message
    /// inline.
    /// </summary>
    private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenRequiredValidator>(0);
        builder.AddComponentParameter(1, "Component", component);
        builder.AddComponentParameter(2, "Text", text);
        builder.AddComponentParameter(3, "Popup", false);
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
