/*
 * Renders an edit dialog for one WellTestValidation record by building the render tree by hand
 * rather than with Razor markup. The code builds a RadzenTemplateForm whose content is one
 * labelled row per field, then a Save/Cancel button row. Each editor writes straight into the
 * matching property of Item through its ValueChanged callback. Submitting or cancelling only
 * closes the dialog through DialogService, with true or false as the result. When MenuAction
 * equals MenuActions.View, the editors are disabled and the button row is hidden.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    /// <summary>
    /// Derives from ComponentBase and overrides BuildRenderTree instead of using a .razor template,
    /// so all markup comes from the builder calls below.
    /// </summary>
    public class WellTestValidationDialog : ComponentBase
    {
        /// <summary>
        /// BuildFormFields and the editor fragments dereference Item on every render, so it must be
        /// set before the first render.
        /// </summary>
        [Parameter]
        public WellTestValidation Item { get; set; }
        [Inject] DialogService DialogService { get; set; }

        /// <summary>
        /// Compared with MenuActions.View cast to int; any other value, including the default 0
        /// unless that equals View, leaves the form editable.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; }
        /// <summary>
        /// Expression-bodied, so it is re-evaluated on each render rather than fixed at
        /// initialization.
        /// </summary>
        private bool isViewing => MenuAction == (int)MenuActions.View;

        /// <summary>
        /// Filled once in OnInitialized from every value of StatusEnum.
        /// </summary>
        private ICollection<StatusEnum> Statuses = new List<StatusEnum>();

        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// Runs once per component instance; Enum.GetValues yields the values ordered by their
        /// underlying numeric value, so the list follows that order.
        /// </summary>
        protected override void OnInitialized()
        {
            foreach (StatusEnum type in Enum.GetValues(typeof(StatusEnum)))
            {
                Statuses.Add(type);
            }
        }

        /// <summary>
        /// Called by the form only after the form accepts the submission; arg is not read because
        /// the editors have already written their values into Item.
        /// </summary>
        protected Task SubmitAsync(WellTestValidation arg)
        {
            DialogService.Close(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closing with false lets the opener tell a cancel apart from a save, which closes with
        /// true.
        /// </summary>
        void Cancel()
        {
            DialogService.Close(false);
        }

        /// <summary>
        /// The sequence numbers here are constants, as Blazor's diffing needs; the form's content
        /// comes from BuildFormFields.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<WellTestValidation>>(0);
            builder.AddAttribute(1, "Data", Item);
            builder.AddAttribute(2, "Submit", EventCallback.Factory.Create<WellTestValidation>(this, SubmitAsync));
            // The EditContext passed in is ignored; the form creates it, and the editors find
            // their fields in it through the ValueExpression each one receives.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormFields));
            builder.CloseComponent();
        }

        /// <summary>
        /// The order of the AddRow calls sets the on-screen order. Each row gets its own outer
        /// sequence number, and AddButtons takes 31, so a new row must get a number no other row or
        /// the buttons use.
        /// </summary>
        private void BuildFormFields(RenderTreeBuilder builder)
        {
            // The three text fields and the date and duration editors take their Disabled state
            // from isViewing inside their fragment helpers rather than from an argument.
            AddRow(builder, 0, "Well Name", TextBox("WellName", "Enter well name...", Item.WellName, value => Item.WellName = value, () => Item.WellName));
            AddRow(builder, 1, "Well Test Name", TextBox("WellTestName", "Enter well test name...", Item.WellTestName, value => Item.WellTestName = value, () => Item.WellTestName));
            AddRow(builder, 2, "Date", DatePicker());
            AddRow(builder, 3, "Remark", TextBox("Remark", "Enter remark...", Item.Remark, value => Item.Remark = value, () => Item.Remark));
            AddRow(builder, 4, "Duration", DurationEditor());
            // For numeric fields the third argument sets Disabled: isViewing makes the field
            // read-only only in view mode.
            AddRow(builder, 5, "Choke", Numeric("Choke", "Enter Choke...", isViewing, Item.Choke, value => Item.Choke = value, () => Item.Choke));
            AddRow(builder, 6, "WHP", Numeric("WHP", "Enter WHP...", isViewing, Item.WHP, value => Item.WHP = value, () => Item.WHP));
            AddRow(builder, 7, "WHT", Numeric("WHT", "Enter WHT...", isViewing, Item.WHT, value => Item.WHT = value, () => Item.WHT));
            AddRow(builder, 8, "Gas Rate", Numeric("GasTestRate", "Enter Gas Rate...", isViewing, Item.GasTestRate, value => Item.GasTestRate = value, () => Item.GasTestRate));
            AddRow(builder, 9, "Calculated Gas Rate", Numeric("CalculatedGasRate", "Enter Calculated Gas Rate...", isViewing, Item.CalculatedGasRate, value => Item.CalculatedGasRate = value, () => Item.CalculatedGasRate));
            // Passing true keeps this percentage-difference field read-only in every mode; the
            // same applies to each Numeric row whose third argument is true.
            AddRow(builder, 10, "Gas Percentage Diff Previous Accepted Gas Rate", Numeric("GasPercentageDiffPreviousAcceptedGasRate", "Enter Gas Percentage Diff Previous Accepted Gas Rate...", true, Item.GasPercentageDiffPreviousAcceptedGasRate, value => Item.GasPercentageDiffPreviousAcceptedGasRate = value, () => Item.GasPercentageDiffPreviousAcceptedGasRate));
            AddRow(builder, 11, "Gas Percentage Diff Gas Model", Numeric("GasPercentageDiffGasModel", "Enter Gas Percentage Diff Gas Model...", true, Item.GasPercentageDiffGasModel, value => Item.GasPercentageDiffGasModel = value, () => Item.GasPercentageDiffGasModel));
            AddRow(builder, 12, "Condy Rate", Numeric("CondyTestRate", "Enter Condy Rate...", isViewing, Item.CondyTestRate, value => Item.CondyTestRate = value, () => Item.CondyTestRate));
            AddRow(builder, 13, "Condy Percentage Diff Previous Accepted Condy Rate", Numeric("CondyPercentageDiffPreviousAcceptedCondyRate", "Enter Condy Percentage Diff Previous Accepted Condy Rate...", true, Item.CondyPercentageDiffPreviousAcceptedCondyRate, value => Item.CondyPercentageDiffPreviousAcceptedCondyRate = value, () => Item.CondyPercentageDiffPreviousAcceptedCondyRate));
            AddRow(builder, 14, "Condy Percentage Diff Condy Model", Numeric("CondyPercentageDiffCondyModel", "Enter Condy Percentage Diff Condy Model...", true, Item.CondyPercentageDiffCondyModel, value => Item.CondyPercentageDiffCondyModel = value, () => Item.CondyPercentageDiffCondyModel));
            AddRow(builder, 15, "Condy Percentage Diff Last CGR", Numeric("CondyPercentageDiffLastCGR", "Enter Condy Percentage Diff Last CGR...", true, Item.CondyPercentageDiffLastCGR, value => Item.CondyPercentageDiffLastCGR = value, () => Item.CondyPercentageDiffLastCGR));
            AddRow(builder, 16, "CGR", Numeric("CGR", "Enter CGR...", isViewing, Item.CGR, value => Item.CGR = value, () => Item.CGR));
            AddRow(builder, 17, "Water", Numeric("Water", "Enter Water...", isViewing, Item.Water, value => Item.Water = value, () => Item.Water));
            AddRow(builder, 18, "Calculated Water Rate", Numeric("CalculatedWaterRate", "Enter Calculated Water Rate...", isViewing, Item.CalculatedWaterRate, value => Item.CalculatedWaterRate = value, () => Item.CalculatedWaterRate));
            AddRow(builder, 19, "Water Percentage Diff Previous Accepted Water Rate", Numeric("WaterPercentageDiffPreviousAcceptedWaterRate", "Enter Water Percentage Diff Previous Accepted Water Rate...", true, Item.WaterPercentageDiffPreviousAcceptedWaterRate, value => Item.WaterPercentageDiffPreviousAcceptedWaterRate = value, () => Item.WaterPercentageDiffPreviousAcceptedWaterRate));
            AddRow(builder, 20, "Water Percentage Diff Water Model", Numeric("WaterPercentageDiffWaterModel", "Enter Water Percentage Diff Water Model...", true, Item.WaterPercentageDiffWaterModel, value => Item.WaterPercentageDiffWaterModel = value, () => Item.WaterPercentageDiffWaterModel));
            AddRow(builder, 21, "Water Percentage Diff Last WGR", Numeric("WaterPercentageDiffLastWGR", "Enter Water Percentage Diff Last WGR...", true, Item.WaterPercentageDiffLastWGR, value => Item.WaterPercentageDiffLastWGR = value, () => Item.WaterPercentageDiffLastWGR));
            AddRow(builder, 22, "Water Percentage Diff Last WCUT", Numeric("WaterPercentageDiffLastWCUT", "Enter Water Percentage Diff Last WCUT...", true, Item.WaterPercentageDiffLastWCUT, value => Item.WaterPercentageDiffLastWCUT = value, () => Item.WaterPercentageDiffLastWCUT));
            AddRow(builder, 23, "WCUT", Numeric("WCUT", "Enter WCUT...", isViewing, Item.WCUT, value => Item.WCUT = value, () => Item.WCUT));
            AddRow(builder, 24, "WGR", Numeric("WGR", "Enter WGR...", isViewing, Item.WGR, value => Item.WGR = value, () => Item.WGR));
            AddRow(builder, 25, "DHGP", Numeric("DHGP", "Enter DHGP...", isViewing, Item.DHGP, value => Item.DHGP = value, () => Item.DHGP));
            AddRow(builder, 26, "ResPress", Numeric("ResPress", "Enter ResPress...", isViewing, Item.ResPress, value => Item.ResPress = value, () => Item.ResPress));
            AddRow(builder, 27, "Flowline Pressure", Numeric("FlowlinePressure", "Enter Flowline Pressure...", isViewing, Item.FlowlinePressure, value => Item.FlowlinePressure = value, () => Item.FlowlinePressure));
            AddRow(builder, 28, "FlowlineTemperature", Numeric("FlowlineTemperature", "Enter Flowline Temperature...", isViewing, Item.FlowlineTemperature, value => Item.FlowlineTemperature = value, () => Item.FlowlineTemperature));
            AddRow(builder, 29, "TestSeparatorPressure", Numeric("TestSeparatorPressure", "Enter Test Separator Pressure...", isViewing, Item.TestSeparatorPressure, value => Item.TestSeparatorPressure = value, () => Item.TestSeparatorPressure));
            AddRow(builder, 30, "TestSeparatorTemperature", Numeric("TestSeparatorTemperature", "Enter Test Separator Temperature...", isViewing, Item.TestSeparatorTemperature, value => Item.TestSeparatorTemperature = value, () => Item.TestSeparatorTemperature));
            AddButtons(builder, 31);
        }

        /// <summary>
        /// OpenRegion gives each row its own sequence scope, so the inner numbers 0 to 9 can repeat
        /// in every row without confusing the diff. The label takes four of twelve grid columns and
        /// the editor takes the other eight.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment editor)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(4);
            builder.AddAttribute(5, "class", "dialogTextSize");
            builder.AddAttribute(6, "Text", label);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-8");
            builder.AddContent(9, editor);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns a fragment that captures value as it was when BuildFormFields ran; after an edit
        /// the component re-renders, BuildFormFields runs again, and the new value is captured.
        /// </summary>
        private RenderFragment TextBox(string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression) => builder =>
        {
            builder.OpenComponent<RadzenTextBox>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "Value", value);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after setValue runs, which refreshes the captured values.
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        /// <summary>
        /// Same shape as TextBox, but for nullable decimals, so an empty field maps to null;
        /// Disabled comes from the caller instead of isViewing.
        /// </summary>
        private RenderFragment Numeric(string name, string placeholder, bool disabled, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression) => builder =>
        {
            builder.OpenComponent<RadzenNumeric<decimal?>>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", disabled);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
        };

        /// <summary>
        /// Binds the non-nullable Item.DateUI, so the picker always shows a date and cannot be
        /// cleared to empty. "d" is the .NET short-date format string.
        /// </summary>
        private RenderFragment DatePicker() => builder =>
        {
            builder.OpenComponent<RadzenDatePicker<DateTime>>(0);
            builder.AddAttribute(1, "Name", "Date");
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", "Enter date...");
            builder.AddAttribute(5, "DateFormat", "d");
            // Boxed to object to match the object-valued AddAttribute overload.
            builder.AddAttribute(6, "Value", (object)Item.DateUI);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            builder.AddAttribute(8, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            builder.CloseComponent();
        };

        /// <summary>
        /// Only Disabled, Value and ValueChanged are passed to TimeSpanEditor; unlike the other
        /// editors it gets no Name, Placeholder or ValueExpression. Changes are written to the
        /// nullable Item.Duration.
        /// </summary>
        private RenderFragment DurationEditor() => builder =>
        {
            builder.OpenComponent<TimeSpanEditor>(0);
            builder.AddAttribute(1, "Disabled", isViewing);
            builder.AddAttribute(2, "Value", Item.Duration);
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => Item.Duration = value));
            builder.CloseComponent();
        };

        /// <summary>
        /// Wrapped in a region like the rows, so its inner numbers 0 to 16 stay local. In view mode
        /// the row is hidden and both buttons are also disabled.
        /// </summary>
        private void AddButtons(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-center py-4");
            // Blazor writes a boolean attribute only when it is true, so the hidden attribute
            // appears only while isViewing holds.
            builder.AddAttribute(2, "hidden", isViewing);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-12 d-flex align-items-end justify-content-center");
            builder.OpenComponent<AntDesign.Button>(5);
            // As a submit button it submits the enclosing RadzenTemplateForm, which leads to
            // SubmitAsync.
            builder.AddAttribute(6, "HtmlType", "submit");
            builder.AddAttribute(7, "Type", "primary");
            builder.AddAttribute(8, "Size", "large");
            builder.AddAttribute(9, "Disabled", isViewing);
            builder.AddAttribute(10, "ChildContent", ButtonContent("save", "Save"));
            builder.CloseComponent();
            builder.OpenComponent<AntDesign.Button>(11);
            builder.AddAttribute(12, "Style", "display: inline-block; margin-left: 10px;");
            builder.AddAttribute(13, "Size", "large");
            builder.AddAttribute(14, "Disabled", isViewing);
            // This button does not submit the form; it calls Cancel directly and the dialog closes
            // with false.
            builder.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(16, "ChildContent", ButtonContent("close-circle", "Cancel"));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the button body as an outline icon of the given type followed by the text, placed
        /// inside a styled span as raw markup content.
        /// </summary>
        private static RenderFragment ButtonContent(string icon, string text) => builder =>
        {
            builder.OpenComponent<AntDesign.Icon>(0);
            builder.AddAttribute(1, "Type", icon);
            builder.AddAttribute(2, "Theme", "outline");
            builder.AddAttribute(3, "Class", "anticon-big");
            builder.CloseComponent();
            builder.AddMarkupContent(4, $"<span style=\"font-size: 18px; margin-left: 10px;\">{text}</span>");
        };
    }
}
