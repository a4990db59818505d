/*
 * Builds by hand the render tree for the edit or view dialog of one daily monitoring record with
 * additional engine parameters. BuildRenderTree wraps a shared DailyDialog component and passes it
 * the record, the custom columns, the menu action and a view flag. It also hands DailyDialog a
 * child fragment that nests a single Tabs control, one TabPane and then the form fields.
 * BuildFields writes a required name row and then five nullable-decimal rows through
 * AddNumericRow. Each input binds directly to a property of Item, so edits change the parameter
 * object in place. Item must be set before rendering, because every field row dereferences it.
 */
using Brinotro.Core.Domain.Enums;
using AntDesign;
using AntDesign.TableModels;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.RollsRoyceGasEngineAndKawasakiCompressionSystem
{
    public class RollsRoyceRB211EngineAdditionalParamMonitoringDialog : ComponentBase, IDailyDialog<DailyRollsRoyceRB211EngineAdditionalParamMonitoring>
    {
        [Parameter] public DailyRollsRoyceRB211EngineAdditionalParamMonitoring Item { get; set; }
        [Parameter] public int MenuAction { get; set; }
        [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// True only when MenuAction equals the View member cast to int. The same flag is passed to
        /// DailyDialog and sets Disabled on every input, so one value switches the whole form to
        /// read-only.
        /// </summary>
        private bool isViewing { get => MenuAction == (int)Commons.MenuAction.View; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<DailyDialog<DailyRollsRoyceRB211EngineAdditionalParamMonitoring>>(0);
            __builder.AddComponentParameter(1, "Item", Item);
            __builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            __builder.AddComponentParameter(3, "MenuAction", MenuAction);
            __builder.AddComponentParameter(4, "IsViewing", isViewing);
            // The fragment is passed as a delegate rather than rendered here, so DailyDialog
            // decides where and when the tabs appear inside its own layout.
            __builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildTabs);
            __builder.CloseComponent();
        }

        private void BuildTabs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Tabs>(0);
            builder.AddComponentParameter(1, "DefaultActiveKey", "1");
            builder.AddComponentParameter(2, "Animated", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildTabPane);
            builder.CloseComponent();
        }

        private void BuildTabPane(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TabPane>(0);
            builder.AddComponentParameter(1, "Key", "1");
            // The tab header is fixed markup, so the single pane always shows the same label
            // whatever record is open.
            builder.AddAttribute(2, "TabTemplate", (RenderFragment)(tabBuilder => tabBuilder.AddMarkupContent(0, "<span>Page 1</span>")));
            builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildFields);
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            // Sequence numbers 0–22 in this method are literal and unique within it. The numeric
            // rows below continue at 23 so their regions do not reuse any of these values.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(4);
            builder.AddComponentParameter(5, "class", "dialogTextSize");
            builder.AddComponentParameter(6, "Text", "Name");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-8");
            builder.OpenComponent<RadzenAutoComplete>(9);
            builder.AddComponentParameter(10, "Name", "RollsRoyceRB211EngineName");
            builder.AddComponentParameter(11, "class", "w-100");
            builder.AddComponentParameter(12, "Disabled", isViewing);
            builder.AddComponentParameter(13, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(14, "Placeholder", "Enter name...");
            builder.AddComponentParameter(15, "TextProperty", "Name");
            builder.AddComponentParameter(16, "Value", Item.RollsRoyceRB211EngineName);
            // Each change is written straight back to Item. ValueExpression on the next line
            // points at the same property, so form validation can identify which field the input
            // edits.
            builder.AddComponentParameter(17, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.RollsRoyceRB211EngineName = value));
            builder.AddComponentParameter(18, "ValueExpression", (Expression<Func<string>>)(() => Item.RollsRoyceRB211EngineName));
            builder.CloseComponent();
            // The validator finds its input through the Name string RollsRoyceRB211EngineName set
            // above. If either string is renamed without the other, the required check no longer
            // matches the autocomplete.
            builder.OpenComponent<RadzenRequiredValidator>(19);
            builder.AddComponentParameter(20, "Component", "RollsRoyceRB211EngineName");
            builder.AddComponentParameter(21, "Text", "Name is required");
            builder.AddComponentParameter(22, "Popup", false);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            // Each call gets its own outer sequence (23 to 27). The setter lambda and the
            // expression both name the same property, so the display, the update and validation
            // stay tied to one field.
            AddNumericRow(builder, 23, "LPCompressor", "LP Compressor", Item.LPCompressor, value => Item.LPCompressor = value, () => Item.LPCompressor);
            AddNumericRow(builder, 24, "HPCompressor", "HP Compressor", Item.HPCompressor, value => Item.HPCompressor = value, () => Item.HPCompressor);
            AddNumericRow(builder, 25, "ScavengeTemperatureL2", "Scavenge Temperature L2", Item.ScavengeTemperatureL2, value => Item.ScavengeTemperatureL2 = value, () => Item.ScavengeTemperatureL2);
            AddNumericRow(builder, 26, "ScavengeTemperatureL3", "Scavenge Temperature L3", Item.ScavengeTemperatureL3, value => Item.ScavengeTemperatureL3 = value, () => Item.ScavengeTemperatureL3);
            AddNumericRow(builder, 27, "ScavengeTemperatureL4", "Scavenge Temperature L4", Item.ScavengeTemperatureL4, value => Item.ScavengeTemperatureL4 = value, () => Item.ScavengeTemperatureL4);
        }

        /// <summary>
        /// Renders one label-plus-numeric-input row. The name string serves as both the input's
        /// Name and its TextProperty, and the label text also builds the placeholder.
        /// </summary>
        private void AddNumericRow(RenderTreeBuilder builder, int sequence, string name, string label, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
        {
            // OpenRegion starts a fresh sequence space, so the inner literals 0–17 can repeat in
            // all five rows without colliding in the diff. For example, the inner 10 in region 23
            // and the inner 10 in region 24 are tracked apart.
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
            builder.OpenComponent<RadzenNumeric<decimal?>>(9);
            builder.AddComponentParameter(10, "Name", name);
            builder.AddComponentParameter(11, "class", "w-100");
            builder.AddComponentParameter(12, "Disabled", isViewing);
            // The label gives placeholders such as "Enter LP Compressor ...", with a space before
            // the dots.
            builder.AddComponentParameter(13, "Placeholder", $"Enter {label} ...");
            builder.AddComponentParameter(14, "TextProperty", name);
            builder.AddComponentParameter(15, "Value", value);
            // Creating the callback with this as the receiver lets the framework re-render this
            // component after setValue runs, so the new value shows at once.
            builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddComponentParameter(17, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.CloseRegion();
        }
    }
}
