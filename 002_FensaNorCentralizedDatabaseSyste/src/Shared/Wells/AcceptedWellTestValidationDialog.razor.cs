/*
 * Renders a dialog that edits or shows one accepted well test validation record, built in C# with
 * RenderTreeBuilder instead of Razor markup. BuildRenderTree wraps a Radzen template form around
 * Item, and BuildFields adds one labelled row per property by passing an editor fragment to
 * AddRow, then adds the Save and Cancel buttons. Each editor writes straight into Item through a
 * setter lambda as the user types or picks. When MenuAction equals the View action, every editor
 * and button is disabled and the button row is hidden. Submit and Cancel only close the dialog
 * with true or false, leaving the caller to act on Item.
 */
using System.Linq.Expressions;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;

using FensaNor.CentralizedDatabaseSystem.Shared.Commons;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Radzen;
using Radzen.Blazor;


namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public class AcceptedWellTestValidationDialog : ComponentBase
    {
        /// <summary>
        /// The record being edited in place. It must be set before the first render, because
        /// BuildFields reads its properties on every render.
        /// </summary>
        [Parameter] public AcceptedWellTestValidation Item { get; set; }

        /// <summary>
        /// Compared only with Commons.MenuAction.View. Any other value leaves all fields editable.
        /// </summary>
        [Parameter] public int MenuAction { get; set; }

        [Parameter] public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }
        [Inject] DialogService DialogService { get; set; }

        /// <summary>
        /// Evaluated on each render rather than stored, so a new MenuAction value takes effect on
        /// the next render.
        /// </summary>
        bool isViewing { get => MenuAction == (int)Commons.MenuAction.View; }

        /// <summary>
        /// The argument is not read, because Item already holds every edit written by the setters.
        /// Closing with true tells the opener the form was submitted.
        /// </summary>
        protected Task SubmitAsync(AcceptedWellTestValidation arg)
        {
            DialogService.Close(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Closes with false. Values the editors already wrote into Item stay there, since nothing
        /// here restores them.
        /// </summary>
        void Cancel()
        {
            DialogService.Close(false);
        }

        /// <summary>
        /// The form's Data is Item itself. The Submit callback is bound to SubmitAsync, which runs
        /// when the Save button submits the form.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<AcceptedWellTestValidation>>(0);
            builder.AddAttribute(1, "Data", Item);
            builder.AddAttribute(2, "Submit", EventCallback.Factory.Create<AcceptedWellTestValidation>(this, SubmitAsync));
            // The EditContext supplied by the form is ignored. The child content always renders
            // the same field list through BuildFields.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => fieldsBuilder => BuildFields(fieldsBuilder)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Each row gets a distinct, fixed sequence number from 0 to 24 and the buttons get 25. A
        /// new row needs its own unused number, which keeps Blazor's diffing stable between
        /// renders.
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            AddRow(builder, 0, "Well Name", TextBox("WellName", "Enter well name...", Item.WellName, value => Item.WellName = value, () => Item.WellName));
            AddRow(builder, 1, "Well Test Name", TextBox("WellTestName", "Enter well test name...", Item.WellTestName, value => Item.WellTestName = value, () => Item.WellTestName));
            // Uses the "d" format for DateUI, and the picker shows the date only.
            AddRow(builder, 2, "Date", DatePicker("Date", "Enter date...", "d", Item.DateUI, value => Item.DateUI = value, () => Item.DateUI));
            AddRow(builder, 3, "Remark", TextBox("Remark", "Enter remark...", Item.Remarks, value => Item.Remarks = value, () => Item.Remarks));
            // The start and end times bind to the UI-side properties, not to the stored values.
            AddRow(builder, 4, "TestStartTime", TimePicker("TestStartTime", Item.TestStartTimeUI, value => Item.TestStartTimeUI = value, () => Item.TestStartTimeUI));
            AddRow(builder, 5, "TestEndTime", TimePicker("TestEndTime", Item.TestEndTimeUI, value => Item.TestEndTimeUI = value, () => Item.TestEndTimeUI));
            // Duration uses a custom editor with its own callback wiring instead of one of the
            // generic helpers below.
            AddRow(builder, 6, "Duration", DurationEditor());
            AddRow(builder, 7, "Sand", Numeric("Sand", "Enter Sand...", Item.Sand, value => Item.Sand = value, () => Item.Sand));
            AddRow(builder, 8, "Choke", Numeric("Choke", "Enter Choke...", Item.Choke, value => Item.Choke = value, () => Item.Choke));
            AddRow(builder, 9, "WHP", Numeric("WHP", "Enter WHP...", Item.WHP, value => Item.WHP = value, () => Item.WHP));
            AddRow(builder, 10, "WHT", Numeric("WHT", "Enter WHT...", Item.WHT, value => Item.WHT = value, () => Item.WHT));
            AddRow(builder, 11, "Gas Rate", Numeric("GasTestRate", "Enter Gas Rate...", Item.GasTestRate, value => Item.GasTestRate = value, () => Item.GasTestRate));
            AddRow(builder, 12, "Condy Rate", Numeric("CondyTestRate", "Enter Condy Rate...", Item.CondyTestRate, value => Item.CondyTestRate = value, () => Item.CondyTestRate));
            AddRow(builder, 13, "ProdWater", Numeric("ProdWater", "Enter Water...", Item.ProdWater, value => Item.ProdWater = value, () => Item.ProdWater));
            AddRow(builder, 14, "WHSP", Numeric("WHSP", "Enter WHSP...", Item.WHSP, value => Item.WHSP = value, () => Item.WHSP));
            AddRow(builder, 15, "THT", Numeric("THT", "Enter THT...", Item.THT, value => Item.THT = value, () => Item.THT));
            AddRow(builder, 16, "Flowline Pressure", Numeric("FlowlinePressure", "Enter Flowline Pressure...", Item.FlowlinePressure, value => Item.FlowlinePressure = value, () => Item.FlowlinePressure));
            AddRow(builder, 17, "FlowlineTemperature", Numeric("FlowlineTemperature", "Enter Flowline Temperature...", Item.FlowlineTemperature, value => Item.FlowlineTemperature = value, () => Item.FlowlineTemperature));
            AddRow(builder, 18, "CGR", Numeric("CGR", "Enter CGR...", Item.CGR, value => Item.CGR = value, () => Item.CGR));
            AddRow(builder, 19, "WCUT", Numeric("WCUT", "Enter WCUT...", Item.WCUT, value => Item.WCUT = value, () => Item.WCUT));
            AddRow(builder, 20, "WGR", Numeric("WGR", "Enter WGR...", Item.WGR, value => Item.WGR = value, () => Item.WGR));
            AddRow(builder, 21, "TestSeparatorPressure", Numeric("TestSeparatorPressure", "Enter Test Separator Pressure...", Item.TestSeparatorPressure, value => Item.TestSeparatorPressure = value, () => Item.TestSeparatorPressure));
            AddRow(builder, 22, "TestSeparatorTemperature", Numeric("TestSeparatorTemperature", "Enter Test Separator Temperature...", Item.TestSeparatorTemperature, value => Item.TestSeparatorTemperature = value, () => Item.TestSeparatorTemperature));
            AddRow(builder, 23, "ResPress", Numeric("ResPress", "Enter ResPress...", Item.ResPress, value => Item.ResPress = value, () => Item.ResPress));
            AddRow(builder, 24, "WellTestValidationId", Numeric("WellTestValidationId", "Enter WellTestValidationId...", Item.WellTestValidationId, value => Item.WellTestValidationId = value, () => Item.WellTestValidationId));
            AddButtons(builder, 25);
        }

        /// <summary>
        /// Lays out a Bootstrap grid row with the label in four columns and the editor in the other
        /// eight. OpenRegion starts a new sequence scope, so every row can reuse the inner numbers
        /// 0 to 9 without clashing. Only the outer sequence must differ between rows.
        /// </summary>
        private void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment editor)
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
            // Adding a RenderFragment as content runs it at this point, so the editor's markup
            // lands inside the col-8 div.
            builder.AddContent(9, editor);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns a deferred fragment that captures the current value when BuildFields runs.
        /// ValueChanged calls the setter to update Item. Because the callback is created with this
        /// as receiver, the dialog re-renders afterwards and shows the new value. ValueExpression
        /// names the bound property so the form can tie validation to it.
        /// </summary>
        private RenderFragment TextBox(string name, string placeholder, string value, Action<string> setter, Expression<Func<string>> expression) => builder =>
        {
            builder.OpenComponent<RadzenTextBox>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create(this, setter));
            builder.AddAttribute(7, "ValueExpression", expression);
            builder.CloseComponent();
        };

        /// <summary>
        /// TValue is inferred from the Item property passed in, so the RadzenNumeric type argument
        /// matches that property's type and its setter.
        /// </summary>
        private RenderFragment Numeric<TValue>(string name, string placeholder, TValue value, Action<TValue> setter, Expression<Func<TValue>> expression) => builder =>
        {
            builder.OpenComponent<RadzenNumeric<TValue>>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create(this, setter));
            builder.AddAttribute(7, "ValueExpression", expression);
            builder.CloseComponent();
        };

        /// <summary>
        /// Builds the same binding as the other helpers for a date picker. It also applies the
        /// given display format and the full-width class.
        /// </summary>
        private RenderFragment DatePicker<TValue>(string name, string placeholder, string format, TValue value, Action<TValue> setter, Expression<Func<TValue>> expression) => builder =>
        {
            builder.OpenComponent<RadzenDatePicker<TValue>>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "DateFormat", format);
            // The value is passed as object to the picker's Value attribute.
            builder.AddAttribute(6, "Value", (object)value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create(this, setter));
            builder.AddAttribute(8, "ValueExpression", expression);
            builder.CloseComponent();
        };

        /// <summary>
        /// Uses the same date picker, but with ShowTime and TimeOnly set so only a 24-hour HH:mm
        /// time is entered. Unlike DatePicker, it sets no placeholder and no width class.
        /// </summary>
        private RenderFragment TimePicker<TValue>(string name, TValue value, Action<TValue> setter, Expression<Func<TValue>> expression) => builder =>
        {
            builder.OpenComponent<RadzenDatePicker<TValue>>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "ShowTime", true);
            builder.AddAttribute(3, "TimeOnly", true);
            builder.AddAttribute(4, "DateFormat", "HH:mm");
            builder.AddAttribute(5, "Disabled", isViewing);
            builder.AddAttribute(6, "Value", (object)value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create(this, setter));
            builder.AddAttribute(8, "ValueExpression", expression);
            builder.CloseComponent();
        };

        /// <summary>
        /// The callback is built for TimeSpan?, which must match the type of the editor's
        /// ValueChanged. No ValueExpression is passed to this editor.
        /// </summary>
        private RenderFragment DurationEditor() => builder =>
        {
            builder.OpenComponent<TimeSpanEditor>(0);
            builder.AddAttribute(1, "Disabled", isViewing);
            builder.AddAttribute(2, "Value", Item.Duration);
            // Writes the new duration into Item. Since the receiver is this, the dialog re-renders
            // after each change.
            builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => Item.Duration = value));
            builder.CloseComponent();
        };

        /// <summary>
        /// Wrapped in its own region like AddRow, so the inner numbers 0 to 16 are local to this
        /// block.
        /// </summary>
        private void AddButtons(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-center py-4");
            // Blazor leaves out a false boolean attribute and renders a true one, so the row is
            // hidden only in view mode.
            builder.AddAttribute(2, "hidden", isViewing);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-12 d-flex align-items-end justify-content-center");

            builder.OpenComponent<AntDesign.Button>(5);
            // HtmlType submit makes this button submit the enclosing form, which leads to
            // SubmitAsync. It has no OnClick of its own.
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
            // Cancel closes the dialog directly through OnClick. It does not go through the form.
            builder.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(16, "ChildContent", ButtonContent("close-circle", "Cancel"));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Static because it reads no instance state. It shows an outline icon followed by the text
        /// in a span with fixed size and spacing, added as raw markup.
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
