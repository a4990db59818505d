/*
 * Builds, in C# rather than Razor markup, a two-tab form that edits or shows one
 * DailyHealthSafetyEnvironment record inside the shared DailyDialog wrapper. BuildRenderTree
 * passes the record, custom columns and menu action on to DailyDialog and gives it an Ant Design
 * Tabs control as child content, whose two panes are filled by BuildFirstPage and BuildSecondPage.
 * Each page is a sequence of labelled rows, and each row helper opens a Radzen date picker,
 * numeric box or text area bound to one property of Item through a setter lambda and a value
 * expression. The inputs read the shared isViewing flag to block editing in view mode, and each
 * text area also gets a required validator.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment;

/// <summary>
/// Item must be set before the pages render, because every row dereferences it to read its starting
/// value.
/// </summary>
public class HealthSafetyEnvironmentDialog : ComponentBase, IDailyDialog<DailyHealthSafetyEnvironment>
{
    [Parameter]
    public DailyHealthSafetyEnvironment Item { get; set; }
    
    [Parameter]
    public int MenuAction { get; set; }
    
    [Parameter]
    public IEnumerable<CustomColumn> CustomColumns { get; set; }
    
    /// <summary>
    /// Recomputed on every read, so it follows MenuAction as it changes; it is true only when
    /// MenuAction equals the integer value of the View member.
    /// </summary>
    private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant literals so the renderer can match frames between renders;
        // they only need to be unique and stable within the same builder call.
        builder.OpenComponent<DailyDialog<DailyHealthSafetyEnvironment>>(0);
        builder.AddComponentParameter(1, "Item", Item);
        builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
        builder.AddComponentParameter(3, "MenuAction", MenuAction);
        builder.AddComponentParameter(4, "IsViewing", isViewing);
        // The tabs are handed over as a RenderFragment, so the lambda runs when DailyDialog
        // renders its child content, not here.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(tabsBuilder =>
        {
            tabsBuilder.OpenComponent<Tabs>(6);
            // "1" must equal the key of the first pane below, so the dialog opens on Page 1.
            tabsBuilder.AddComponentParameter(7, "DefaultActiveKey", "1");
            tabsBuilder.AddComponentParameter(8, "Animated", true);
            tabsBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(paneBuilder =>
            {
                // The page methods convert to RenderFragment through method groups, so they run
                // each time their pane renders and read Item's current values.
                AddTabPane(paneBuilder, "1", "<span>Page 1</span>", BuildFirstPage);
                AddTabPane(paneBuilder, "2", "<span>Page 2</span>", BuildSecondPage);
            }));
            tabsBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The title is inserted as raw markup, so its span tags render as HTML rather than appearing
    /// as text.
    /// </summary>
    private static void AddTabPane(RenderTreeBuilder builder, string key, string titleMarkup, RenderFragment content)
    {
        builder.OpenComponent<TabPane>(0);
        builder.AddComponentParameter(1, "Key", key);
        builder.AddAttribute(2, "TabTemplate", (RenderFragment)(titleBuilder => titleBuilder.AddMarkupContent(0, titleMarkup)));
        builder.AddAttribute(3, "ChildContent", content);
        builder.CloseComponent();
    }

    private void BuildFirstPage(RenderTreeBuilder builder)
    {
        // Date rows take their disabled flag as an argument, unlike numeric and text rows, which
        // read isViewing themselves; on this page it is plainly isViewing.
        AddDateRow(builder, "Last LTI Date", Item.LastLTIDateUI, value => Item.LastLTIDateUI = value, () => Item.LastLTIDateUI, isViewing);
        AddNumericRow(builder, "SK-10 Days LTI Free", "SK10DaysLTIFree", "Enter SK-10 days LTI free...", Item.SK10DaysLTIFree, value => Item.SK10DaysLTIFree = value, () => Item.SK10DaysLTIFree);
        AddDateRow(builder, "Last Drill Exercise Conducted", Item.LastDrillExerciseConductedDateUI, value => Item.LastDrillExerciseConductedDateUI = value, () => Item.LastDrillExerciseConductedDateUI, isViewing);
        AddDateRow(builder, "Last Annual ESD Test", Item.LastAnnualESDTestDateUI, value => Item.LastAnnualESDTestDateUI = value, () => Item.LastAnnualESDTestDateUI, isViewing);
        AddDateRow(builder, "Next Annual ESD Test", Item.NextAnnualESDTestDateUI, value => Item.NextAnnualESDTestDateUI = value, () => Item.NextAnnualESDTestDateUI, isViewing);
        AddNumericRow(builder, "Injurious/MTC/FAC Count", "Injurious_MTC_FACCount", "Enter Injurious/MTC/FAC count...", Item.Injurious_MTC_FACCount, value => Item.Injurious_MTC_FACCount = value, () => Item.Injurious_MTC_FACCount);
        AddDateRow(builder, "Injurious/MTC/FAC Date", Item.Injurious_MTC_FACDateUI, value => Item.Injurious_MTC_FACDateUI = value, () => Item.Injurious_MTC_FACDateUI, isViewing);
        AddNumericRow(builder, "Near Miss Count", "NearMissCount", "Enter near miss count...", Item.NearMissCount, value => Item.NearMissCount = value, () => Item.NearMissCount);
        AddDateRow(builder, "Near Miss Date", Item.NearMissDateUI, value => Item.NearMissDateUI = value, () => Item.NearMissDateUI, isViewing);
        AddNumericRow(builder, "Property Damage Count", "PropertyDamageCount", "Enter property damage count...", Item.PropertyDamageCount, value => Item.PropertyDamageCount = value, () => Item.PropertyDamageCount);
        AddDateRow(builder, "Property Damage Date", Item.PropertyDamageDateUI, value => Item.PropertyDamageDateUI = value, () => Item.PropertyDamageDateUI, isViewing);
        AddNumericRow(builder, "Total UCUX Today", "TotalUCUXToday", "Enter total UCUX today...", Item.TotalUCUXToday, value => Item.TotalUCUXToday = value, () => Item.TotalUCUXToday);
        AddNumericRow(builder, "Total UCUX Report Month", "TotalUCUXThisMonth", "Enter total UCUX report month...", Item.TotalUCUXThisMonth, value => Item.TotalUCUXThisMonth = value, () => Item.TotalUCUXThisMonth);
    }

    private void BuildSecondPage(RenderTreeBuilder builder)
    {
        AddNumericRow(builder, "HIP LQ", "HIP_LQ", "Enter HIP LQ...", Item.HIP_LQ, value => Item.HIP_LQ = value, () => Item.HIP_LQ);
        AddNumericRow(builder, "HIP ALQ", "HIP_ALQ", "Enter HIP ALQ...", Item.HIP_ALQ, value => Item.HIP_ALQ = value, () => Item.HIP_ALQ);
        AddNumericRow(builder, "Total HIP POB", "Total_HIP_POB", "Enter total HIP POB...", Item.Total_HIP_POB, value => Item.Total_HIP_POB = value, () => Item.Total_HIP_POB);
        AddNumericRow(builder, "Available Bedding", "AvailableBedding", "Enter available bedding...", Item.AvailableBedding, value => Item.AvailableBedding = value, () => Item.AvailableBedding);
        AddTextAreaRow(builder, "Operation:Catering:NonEssential", "Operation_Catering_NonEssential", "Enter Operation:Catering:NonEssential...", "Operation:Catering:NonEssential is required", Item.Operation_Catering_NonEssential, value => Item.Operation_Catering_NonEssential = value, () => Item.Operation_Catering_NonEssential);
        AddTextAreaRow(builder, "Weather", "Weather", "Enter weather...", "Weather is required", Item.Weather, value => Item.Weather = value, () => Item.Weather);
        AddNumericRow(builder, "Wind Speed (knots)", "WindSpeed", "Enter wind speed...", Item.WindSpeed, value => Item.WindSpeed = value, () => Item.WindSpeed);
        AddTextAreaRow(builder, "Wind Direction", "WindDirection", "Enter wind direction...", "Wind direction is required", Item.WindDirection, value => Item.WindDirection = value, () => Item.WindDirection);
        AddTextAreaRow(builder, "Swell/Wave Height", "SwellWaveHeight", "Enter Swell/Wave height...", "Swell/Wave height is required", Item.SwellWaveHeight, value => Item.SwellWaveHeight = value, () => Item.SwellWaveHeight);
        AddNumericRow(builder, "Visibility (NM)", "Visibility", "Enter visibility (NM)...", Item.Visibility, value => Item.Visibility = value, () => Item.Visibility);
        // This Date is also locked once the record has an Id above zero: with Id 5 it is disabled
        // even in edit mode, while with Id 0 it is editable unless viewing.
        AddDateRow(builder, "Date", Item.DateUI, value => Item.DateUI = value, () => Item.DateUI, Item.Id > 0L || isViewing);
    }

    /// <summary>
    /// Lays out one row as a 4/8 column split, with the label on the left; addInput writes its
    /// component inside the col-8 div, between the open and close of that element.
    /// </summary>
    private static void AddRow(RenderTreeBuilder builder, string label, Action<RenderTreeBuilder> addInput)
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
        // The input helpers number their frames from 10, 20 and 30, so they never overlap the 0 to
        // 8 used by this row wrapper.
        addInput(builder);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Generic over TValue so one helper serves whatever date type the *DateUI properties use;
    /// setValue writes back into Item and valueExpression names the bound field for form
    /// validation.
    /// </summary>
    private void AddDateRow<TValue>(RenderTreeBuilder builder, string label, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression, bool disabled)
    {
        AddRow(builder, label, inputBuilder =>
        {
            inputBuilder.OpenComponent<RadzenDatePicker<TValue>>(10);
            inputBuilder.AddComponentParameter(11, "class", "w-100");
            // "d" selects the short date pattern and ShowTime false hides the time part, so only
            // the date is picked.
            inputBuilder.AddComponentParameter(12, "DateFormat", "d");
            inputBuilder.AddComponentParameter(13, "ShowTime", false);
            inputBuilder.AddComponentParameter(14, "Disabled", disabled);
            // The value is boxed to object because the parameter call needs a concrete argument
            // when TValue is an open type parameter.
            inputBuilder.AddComponentParameter(15, "Value", (object)value);
            // Creating the callback with this as receiver makes this component re-render after the
            // setter runs, so the picker then shows the new value.
            inputBuilder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            inputBuilder.AddComponentParameter(17, "ValueExpression", valueExpression);
            inputBuilder.CloseComponent();
        });
    }

    /// <summary>
    /// Works on int?, so a null property leaves the box empty with the placeholder showing.
    /// </summary>
    private void AddNumericRow(RenderTreeBuilder builder, string label, string name, string placeholder, int? value, Action<int?> setValue, Expression<Func<int?>> valueExpression)
    {
        AddRow(builder, label, inputBuilder =>
        {
            inputBuilder.OpenComponent<RadzenNumeric<int?>>(20);
            // The Name is set, but no validator is attached to numeric rows in this helper.
            inputBuilder.AddComponentParameter(21, "Name", name);
            inputBuilder.AddComponentParameter(22, "class", "w-100");
            // Numeric rows are disabled only in view mode; no row here applies the Id rule that
            // the Date picker uses.
            inputBuilder.AddComponentParameter(23, "Disabled", isViewing);
            inputBuilder.AddComponentParameter(24, "Placeholder", placeholder);
            inputBuilder.AddComponentParameter(25, "Value", value);
            inputBuilder.AddComponentParameter(26, "ValueChanged", EventCallback.Factory.Create<int?>(this, setValue));
            inputBuilder.AddComponentParameter(27, "ValueExpression", valueExpression);
            inputBuilder.CloseComponent();
        });
    }

    /// <summary>
    /// Works like AddNumericRow for string properties, and also adds a required validator directly
    /// after the text area, inside the same col-8 cell.
    /// </summary>
    private void AddTextAreaRow(RenderTreeBuilder builder, string label, string name, string placeholder, string requiredText, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        AddRow(builder, label, inputBuilder =>
        {
            inputBuilder.OpenComponent<RadzenTextArea>(30);
            inputBuilder.AddComponentParameter(31, "Name", name);
            inputBuilder.AddComponentParameter(32, "class", "w-100");
            inputBuilder.AddComponentParameter(33, "Placeholder", placeholder);
            inputBuilder.AddComponentParameter(34, "Disabled", isViewing);
            inputBuilder.AddComponentParameter(35, "Value", value);
            inputBuilder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            inputBuilder.AddComponentParameter(37, "ValueExpression", valueExpression);
            inputBuilder.CloseComponent();
            // The validator finds its input by matching Component to the text area's Name, so both
            // take the same name argument; giving them different strings would stop the validator
            // from checking this field.
            inputBuilder.OpenComponent<RadzenRequiredValidator>(38);
            inputBuilder.AddComponentParameter(39, "Component", name);
            inputBuilder.AddComponentParameter(40, "Text", requiredText);
            // Popup false shows requiredText inline under the text area instead of in a floating
            // popup.
            inputBuilder.AddComponentParameter(41, "Popup", false);
            inputBuilder.CloseComponent();
        });
    }
}
