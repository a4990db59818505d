/*
 * Renders an edit or view dialog for one DailyRawWellTest entirely in C# through a
 * RenderTreeBuilder. BuildRenderTree opens a Radzen template form bound to Item, and the form's
 * content is one labelled row per field followed by a button bar. Each row's editor writes
 * straight back into Item through its ValueChanged callback, so the object passed in is changed in
 * place while the user types. In view mode every editor is disabled and the button bar is hidden.
 * Saving recomputes Duration and Period from the UI start and end times and closes the dialog with
 * true; cancelling closes it with false.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.OData.Edm;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public class DailyRawWellTestDialog : ComponentBase
    {
        /// <summary>
        /// Must be non-null before OnInitialized runs, because that method dereferences it, and
        /// every editor mutates it directly.
        /// </summary>
        [Parameter]
        public DailyRawWellTest Item { get; set; }
        /// <summary>
        /// Compared as an int against Commons.MenuAction.View; any other value leaves the form
        /// editable.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; }

        [Parameter]
        public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// Evaluated at each render, so switching MenuAction to View disables every editor and both
        /// buttons and hides the button row.
        /// </summary>
        bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        [Inject]
        private Radzen.DialogService DialogService { get; set; }

        /// <summary>
        /// Filled once in OnInitialized with every StatusEnum value, in the order Enum.GetValues
        /// returns them.
        /// </summary>
        private ICollection<StatusEnum> Statuses = new List<StatusEnum>();

        protected override void OnInitialized()
        {
            // Missing times get defaults before the first render so the time editors start with a
            // value: the start at zero (midnight) and the end at one full day, a 24-hour window.
            if (Item.TestStartTime == null)
            {
                Item.TestStartTime = new TimeSpan();
            }
            if (Item.TestEndTime == null)
            {
                Item.TestEndTime = new TimeSpan(1, 0, 0, 0);
            }
            foreach (var value in Enum.GetValues(typeof(StatusEnum)))
            {
                Statuses.Add((StatusEnum)value);
            }
        }

        /// <summary>
        /// Called by the template form with its Data, which is Item itself. Duration and Period are
        /// filled only when both an end date and a start time are set. Otherwise they keep their
        /// previous values and the dialog still closes.
        /// </summary>
        protected async Task SubmitAsync(DailyRawWellTest arg)
        {
            if (arg.TestEndDateUI != null)
            {
                if (arg.TestStartTimeUI != null)
                {
                    // Both properties get the same value: end minus start in ticks, normalised by
                    // ToTimeOfDay. Example: start 22:00 and end 02:00 give -20 h, which becomes 4
                    // h.
                    arg.Duration = ToTimeOfDay(arg.TestEndTimeUI.Value.Ticks - arg.TestStartTimeUI.Value.Ticks);
                    arg.Period = ToTimeOfDay(arg.TestEndTimeUI.Value.Ticks - arg.TestStartTimeUI.Value.Ticks);
                }
            }

            // Hands true back as the dialog result, which distinguishes Save from the false that
            // Cancel returns.
            DialogService.Close(true);
            await Task.CompletedTask;
        }

        /// <summary>
        /// An end earlier than the start is taken to run past midnight; a full day is held at the
        /// largest time of day TimeOfDay can represent.
        /// </summary>
        private static TimeOfDay ToTimeOfDay(long ticks)
        {
            // Only one day is added, so a difference below -24 h is still negative here.
            if (ticks < 0)
            {
                ticks += TimeSpan.TicksPerDay;
            }
            // The lower bound of zero catches those differences more negative than a day.
            return new TimeOfDay(Math.Clamp(ticks, 0, TimeOfDay.MaxTickValue));
        }

        void Cancel()
        {
            // Returns false as the dialog result. Edits that the editors have already written into
            // Item are not undone here.
            DialogService.Close(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The form's Data is Item, and its Submit callback passes that same object back to
            // SubmitAsync.
            builder.OpenComponent<RadzenTemplateForm<DailyRawWellTest>>(0);
            builder.AddComponentParameter(1, "Data", Item);
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<DailyRawWellTest>(this, SubmitAsync));
            // The EditContext argument is ignored. The lambda returns the BuildFormContent method
            // group as the form body, so all rows are rebuilt each time the form renders.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // BuildRow wraps each row in its own region, so the helpers can restart their sequence
            // numbers at 0 without clashing. Only the outer numbers 0–26 and the region 27 have to
            // stay distinct and fixed.
            BuildRow(builder, 0, "Well Name",
                Editor<RadzenTextBox, string>("WellName", "Enter well name...", Item.WellName, value => Item.WellName = value, () => Item.WellName));
            BuildRow(builder, 1, "Well Test Name",
                Editor<RadzenTextBox, string>("WellTestName", "Enter well test name...", Item.WellTestName, value => Item.WellTestName = value, () => Item.WellTestName));
            BuildRow(builder, 2, "MPFM", SwitchEditor());
            BuildRow(builder, 3, "Date",
                Editor<RadzenDatePicker<DateTime>, DateTime>("Date", "Enter date...", Item.DateUI, value => Item.DateUI = value, () => Item.DateUI, "d"));
            BuildRow(builder, 4, "Test Start Date",
                Editor<RadzenDatePicker<DateTime?>, DateTime?>("TestStartDate", "Enter test start date...", Item.TestStartDateUI, value => Item.TestStartDateUI = value, () => Item.TestStartDateUI, "d"));
            // The time rows edit TestStartTime and TestEndTime, while SubmitAsync computes from
            // the UI-suffixed properties of the model.
            BuildRow(builder, 5, "Test Start Time",
                TimeEditor(Item.TestStartTime, value => Item.TestStartTime = value));
            BuildRow(builder, 6, "Test End Date",
                Editor<RadzenDatePicker<DateTime?>, DateTime?>("TestEndDate", "Enter test end date...", Item.TestEndDateUI, value => Item.TestEndDateUI = value, () => Item.TestEndDateUI, "d"));
            BuildRow(builder, 7, "Test End Time",
                TimeEditor(Item.TestEndTime, value => Item.TestEndTime = value));
            BuildRow(builder, 8, "Remark",
                Editor<RadzenTextBox, string>("Remark", "Enter remark...", Item.Remark, value => Item.Remark = value, () => Item.Remark));
            BuildRow(builder, 9, "Choke",
                NumericEditor("Choke", "Enter Choke%...", Item.Choke, value => Item.Choke = value, () => Item.Choke));
            BuildRow(builder, 10, "WHP",
                NumericEditor("WHP", "Enter WHP...", Item.WHP, value => Item.WHP = value, () => Item.WHP));
            BuildRow(builder, 11, "WHT",
                NumericEditor("WHT", "Enter WHT...", Item.WHT, value => Item.WHT = value, () => Item.WHT));
            BuildRow(builder, 12, "MPFM Pressure",
                NumericEditor("MPFMPressure", "Enter MPFMPressure...", Item.MPFMPressure, value => Item.MPFMPressure = value, () => Item.MPFMPressure));
            BuildRow(builder, 13, "MPFM Temperature",
                NumericEditor("MPFMTemperature", "Enter MPFM Temperature...", Item.MPFMTemperature, value => Item.MPFMTemperature = value, () => Item.MPFMTemperature));
            BuildRow(builder, 14, "Flowline Pressure",
                NumericEditor("FlowlinePressure", "Enter Flowline Pressure...", Item.FlowlinePressure, value => Item.FlowlinePressure = value, () => Item.FlowlinePressure));
            BuildRow(builder, 15, "Flowline Temperature",
                NumericEditor("FlowlineTemperature", "Enter Flowline Temperature...", Item.FlowlineTemperature, value => Item.FlowlineTemperature = value, () => Item.FlowlineTemperature));
            BuildRow(builder, 16, "Test Separator Pressure",
                NumericEditor("TestSeparatorPressure", "Enter Test Separator Pressure...", Item.TestSeparatorPressure, value => Item.TestSeparatorPressure = value, () => Item.TestSeparatorPressure));
            BuildRow(builder, 17, "Gas Rate",
                NumericEditor("GasTestRate", "Enter Gas Rate...", Item.GasTestRate, value => Item.GasTestRate = value, () => Item.GasTestRate));
            BuildRow(builder, 18, "Gas Test Temperature",
                NumericEditor("GasTestTemperature", "Enter Gas Test Temperature...", Item.GasTestTemperature, value => Item.GasTestTemperature = value, () => Item.GasTestTemperature));
            BuildRow(builder, 19, "Condy Rate",
                NumericEditor("CondyTestRate", "Enter Condy Rate...", Item.CondyTestRate, value => Item.CondyTestRate = value, () => Item.CondyTestRate));
            BuildRow(builder, 20, "Water Cut",
                NumericEditor("WaterCut", "Enter Water Cut...", Item.WaterCut, value => Item.WaterCut = value, () => Item.WaterCut));
            BuildRow(builder, 21, "Produce Water",
                NumericEditor("ProduceWater", "Enter Produce Water...", Item.ProduceWater, value => Item.ProduceWater = value, () => Item.ProduceWater));
            BuildRow(builder, 22, "CGR",
                NumericEditor("CGR", "Enter CGR...", Item.CGR, value => Item.CGR = value, () => Item.CGR));
            BuildRow(builder, 23, "WGR",
                NumericEditor("WGR", "Enter WGR...", Item.WGR, value => Item.WGR = value, () => Item.WGR));
            BuildRow(builder, 24, "Delta Pressure Sand Filter",
                NumericEditor("DeltaPressureSandFilter", "Enter Delta Pressure Sand Filter...", Item.DeltaPressureSandFilter, value => Item.DeltaPressureSandFilter = value, () => Item.DeltaPressureSandFilter));
            BuildRow(builder, 25, "High Frequency FI2001A",
                NumericEditor("HighFrequencyFI2001A", "Enter High Frequency FI2001A...", Item.HighFrequencyFI2001A, value => Item.HighFrequencyFI2001A = value, () => Item.HighFrequencyFI2001A));
            BuildRow(builder, 26, "Low Frequency FI2001B",
                NumericEditor("LowFrequencyFI2001B", "Enter Low Frequency FI2001B...", Item.LowFrequencyFI2001B, value => Item.LowFrequencyFI2001B = value, () => Item.LowFrequencyFI2001B));

            // The button bar gets its own region so that its internal sequence numbers can also
            // start from 0.
            builder.OpenRegion(27);
            BuildButtons(builder);
            builder.CloseRegion();
        }

        /// <summary>
        /// Lays out a Bootstrap-style row: a 4-column label cell and an 8-column cell that holds
        /// the editor fragment.
        /// </summary>
        private static void BuildRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment editor)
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
            // The editor fragment runs here, inside this row's region, at the moment the row is
            // built.
            builder.AddContent(9, editor);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// TComponent must accept Name, class, Disabled, Placeholder, Value, ValueChanged and
        /// ValueExpression parameters whose types match TValue. AddComponentParameter is untyped,
        /// so a mismatch only fails when the component receives its parameters. value is captured
        /// when the fragment is created, which happens on every render of BuildFormContent, so it
        /// reflects Item at that render.
        /// </summary>
        private RenderFragment Editor<TComponent, TValue>(string name, string placeholder, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression, string dateFormat = null)
            where TComponent : IComponent
            => builder =>
            {
                builder.OpenComponent<TComponent>(0);
                builder.AddComponentParameter(1, "Name", name);
                builder.AddComponentParameter(2, "class", "w-100");
                builder.AddComponentParameter(3, "Disabled", isViewing);
                builder.AddComponentParameter(4, "Placeholder", placeholder);
                // DateFormat is sent only to the date pickers. Skipping sequence 5 otherwise is
                // fine because sequence numbers only need to rise.
                if (dateFormat != null)
                {
                    builder.AddComponentParameter(5, "DateFormat", dateFormat);
                }
                builder.AddComponentParameter(6, "Value", value);
                // setValue writes the new value into Item. ValueExpression names the same property
                // so the form's EditContext can identify the field.
                builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create(this, setValue));
                builder.AddComponentParameter(8, "ValueExpression", valueExpression);
                builder.CloseComponent();
            };

        /// <summary>
        /// Shorthand for the many nullable-decimal fields, which all use
        /// RadzenNumeric&lt;decimal?&gt;.
        /// </summary>
        private RenderFragment NumericEditor(string name, string placeholder, decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
            => Editor<RadzenNumeric<decimal?>, decimal?>(name, placeholder, value, setValue, valueExpression);

        /// <summary>
        /// Bound to Item.IsMPFM, which is read when the fragment runs rather than captured as an
        /// argument.
        /// </summary>
        private RenderFragment SwitchEditor() => builder =>
        {
            builder.OpenComponent<RadzenSwitch>(0);
            builder.AddComponentParameter(1, "Name", "IsMPFM");
            builder.AddComponentParameter(2, "Disabled", isViewing);
            builder.AddComponentParameter(3, "Value", Item.IsMPFM);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => Item.IsMPFM = value));
            builder.AddComponentParameter(5, "ValueExpression", (Expression<Func<bool>>)(() => Item.IsMPFM));
            builder.CloseComponent();
        };

        /// <summary>
        /// Unlike Editor, this passes no Name, Placeholder or ValueExpression to TimeSpanEditor,
        /// only the disabled flag, the current value and the setter. The value is captured when the
        /// fragment is created.
        /// </summary>
        private RenderFragment TimeEditor(TimeSpan? value, Action<TimeSpan?> setValue) => builder =>
        {
            builder.OpenComponent<TimeSpanEditor>(0);
            builder.AddComponentParameter(1, "Disabled", isViewing);
            builder.AddComponentParameter(2, "Value", value);
            builder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create(this, setValue));
            builder.CloseComponent();
        };

        /// <summary>
        /// Save is an HTML submit button, and it works only because this bar is rendered inside the
        /// template form's content. Clicking it triggers the form's submit handling and thus
        /// SubmitAsync. Cancel calls Cancel directly.
        /// </summary>
        private void BuildButtons(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-center py-4");
            // In view mode the row is hidden, and both buttons are also disabled.
            builder.AddAttribute(2, "hidden", isViewing);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-12 d-flex align-items-end justify-content-center");
            builder.OpenComponent<AntDesign.Button>(5);
            builder.AddComponentParameter(6, "HtmlType", "submit");
            builder.AddComponentParameter(7, "Type", "primary");
            builder.AddComponentParameter(8, "Size", "large");
            builder.AddComponentParameter(9, "Disabled", isViewing);
            builder.AddAttribute(10, "ChildContent", ButtonContent("save", "Save"));
            builder.CloseComponent();
            builder.OpenComponent<AntDesign.Button>(11);
            builder.AddComponentParameter(12, "Style", "display: inline-block; margin-left: 10px;");
            builder.AddComponentParameter(13, "Size", "large");
            builder.AddComponentParameter(14, "Disabled", isViewing);
            builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(16, "ChildContent", ButtonContent("close-circle", "Cancel"));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds an outline icon followed by the label. text is written as raw markup, and the
        /// only callers pass fixed labels.
        /// </summary>
        private static RenderFragment ButtonContent(string icon, string text) => builder =>
        {
            builder.OpenComponent<AntDesign.Icon>(0);
            builder.AddComponentParameter(1, "Type", icon);
            builder.AddComponentParameter(2, "Theme", "outline");
            builder.AddComponentParameter(3, "Class", "anticon-big");
            builder.CloseComponent();
            builder.AddMarkupContent(4, $"<span style=\"font-size: 18px; margin-left: 10px;\">{text}</span>");
        };
    }
}
