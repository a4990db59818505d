/*
 * A Blazor dialog that edits one DailyCiNalco record in a Radzen template form, built by hand with
 * RenderTreeBuilder calls rather than Razor markup. BuildRenderTree sets up the form, and its
 * child content, BuildFormContent, lays out one label-and-input row per decimal field through
 * AddNumericRow and AddLabelCell. After those rows come a date picker, an ExtraColumnEditor for
 * custom columns, and Save and Cancel buttons. Inputs write straight into Item through their
 * ValueChanged callbacks, so the record is changed in place while the user types. Submitting
 * copies the extras from the captured editor into the record and closes the dialog with true,
 * while Cancel closes it with false; view mode, taken from MenuAction, disables the inputs and
 * hides the buttons.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.TemplateManagement;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ChemicalInjection
{
    /// <summary>
    /// Dialog for a single daily record; the caller supplies Item, CustomColumns and MenuAction as
    /// parameters, and DialogService is injected.
    /// </summary>
    public class CiNalcoDialog : ComponentBase, IDailyDialog<DailyCiNalco>
    {
        /// <summary>
        /// Filled by the reference capture in BuildFormContent when the editor is rendered;
        /// SubmitAsync reads it, so it must not run before the form content has rendered.
        /// </summary>
        private ExtraColumnEditor extraColumnEditor;

        [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }
        [Parameter] public DailyCiNalco Item { get; set; }
        [Parameter] public int MenuAction { get; set; }
        [Inject] private DialogService DialogService { get; set; }
        /// <summary>
        /// Recomputed on every access, so a change to MenuAction takes effect on the next render.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        /// <summary>
        /// Reached through the form's Submit callback; arg is the object the form was given as
        /// Data, which is Item. The extras are copied in before closing so that a caller reading
        /// the record after a true result sees them.
        /// </summary>
        protected Task SubmitAsync(DailyCiNalco arg)
        {
            arg.Extras = extraColumnEditor.GetExtras();
            // A true result tells whoever opened the dialog to keep the edited record.
            DialogService.Close(true);
            return Task.CompletedTask;
        }

        private void Cancel()
        {
            // A false result only reports the cancel; values typed into the bound inputs have
            // already been written into Item by then.
            DialogService.Close(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals at each call site, so Blazor's diff matches the
            // same frames from one render to the next.
            builder.OpenComponent<RadzenTemplateForm<DailyCiNalco>>(0);
            builder.AddComponentParameter(1, "Data", Item);
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<DailyCiNalco>(this, SubmitAsync));
            // The lambda ignores the EditContext and returns the BuildFormContent method group as
            // the fragment; each input still supplies a ValueExpression, so the form can track its
            // fields.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // These two outer divs are closed by the last two CloseElement calls at the end of the
            // method.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            // Each row gets its own outer sequence, 10 through 25, and AddNumericRow opens a
            // region with it, so every row can reuse the inner numbers 0 to 12 without clashing.
            AddNumericRow(builder, 10, "Yesterday's Level (2400 hrs)", "YesterdayLevel", "Enter yesterday level...",
                Item.YesterdayLevel, value => Item.YesterdayLevel = value, () => Item.YesterdayLevel);
            AddNumericRow(builder, 11, "Today's Level (2400 hrs)", "TodayLevel", "Enter today level...",
                Item.TodayLevel, value => Item.TodayLevel = value, () => Item.TodayLevel);
            AddNumericRow(builder, 12, "Level Drop", "LevelDrop", "Enter level drop...",
                Item.LevelDrop, value => Item.LevelDrop = value, () => Item.LevelDrop);
            AddNumericRow(builder, 13, "Actual Consumption", "ActualConsumption", "Enter actual consumption...",
                Item.ActualConsumption, value => Item.ActualConsumption = value, () => Item.ActualConsumption);
            AddNumericRow(builder, 14, "Daily Target Rate", "DailyTargetRate", "Enter daily target rate...",
                Item.DailyTargetRate, value => Item.DailyTargetRate = value, () => Item.DailyTargetRate);
            AddNumericRow(builder, 15, "Well Injection Target", "WellInjectionTarget", "Enter well injection target...",
                Item.WellInjectionTarget, value => Item.WellInjectionTarget = value, () => Item.WellInjectionTarget);
            AddNumericRow(builder, 16, "Well Actual Injection", "WellActualInjection", "Enter well actual injection...",
                Item.WellActualInjection, value => Item.WellActualInjection = value, () => Item.WellActualInjection);
            AddNumericRow(builder, 17, "Well Injection Deviation", "WellInjectionDeviation", "Enter well injection deviation...",
                Item.WellInjectionDeviation, value => Item.WellInjectionDeviation = value, () => Item.WellInjectionDeviation);
            AddNumericRow(builder, 18, "Trunk Line Injection Target", "TrunkLineInjectionTarget", "Enter trunk line injection target...",
                Item.TrunkLineInjectionTarget, value => Item.TrunkLineInjectionTarget = value, () => Item.TrunkLineInjectionTarget);
            AddNumericRow(builder, 19, "Trunk Line Actual Injection", "TrunkLineActualInjection", "Enter trunk line actual injection...",
                Item.TrunkLineActualInjection, value => Item.TrunkLineActualInjection = value, () => Item.TrunkLineActualInjection);
            AddNumericRow(builder, 20, "Trunk Line Injection Deviation", "TrunkLineInjectionDeviation", "Enter trunk line injection deviation...",
                Item.TrunkLineInjectionDeviation, value => Item.TrunkLineInjectionDeviation = value, () => Item.TrunkLineInjectionDeviation);
            AddNumericRow(builder, 21, "Total Injection Target", "TotalInjectionTarget", "Enter Total injection target...",
                Item.TotalInjectionTarget, value => Item.TotalInjectionTarget = value, () => Item.TotalInjectionTarget);
            AddNumericRow(builder, 22, "Total Actual Injection", "TotalActualInjection", "Enter Total actual injection...",
                Item.TotalActualInjection, value => Item.TotalActualInjection = value, () => Item.TotalActualInjection);
            AddNumericRow(builder, 23, "Total Injection Deviation", "TotalInjectionDeviation", "Enter Total injection deviation...",
                Item.TotalInjectionDeviation, value => Item.TotalInjectionDeviation = value, () => Item.TotalInjectionDeviation);
            AddNumericRow(builder, 24, "Tote Tank", "ToteTank", "Enter tote tank...",
                Item.ToteTank, value => Item.ToteTank = value, () => Item.ToteTank);
            AddNumericRow(builder, 25, "Drums", "Drum", "Enter drums...",
                Item.Drum, value => Item.Drum = value, () => Item.Drum);

            // The date row uses region 30 so it can repeat the same inner numbering as the numeric
            // rows.
            builder.OpenRegion(30);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            AddLabelCell(builder, 2, "Date");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenDatePicker<DateTime>>(5);
            builder.AddComponentParameter(6, "class", "w-100");
            builder.AddComponentParameter(7, "DateFormat", "d");
            builder.AddComponentParameter(8, "ShowTime", false);
            // The date is locked once the record has a positive Id and in view mode. For example,
            // a new record with Id 0 can pick a date, but one with Id 7 cannot.
            builder.AddComponentParameter(9, "Disabled", Item.Id > 0L || isViewing);
            builder.AddComponentParameter(10, "Value", (object)Item.DateUI);
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
            builder.AddComponentParameter(12, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();

            // These sequences sit at the outer level, outside any region, so they only need to
            // differ from 10 to 30 and from each other.
            builder.OpenComponent<ExtraColumnEditor>(40);
            builder.AddComponentParameter(41, "IsViewing", isViewing);
            builder.AddComponentParameter(42, "CustomColumns", CustomColumns);
            // The editor gets the record's extras dictionary through AsIExtras; SubmitAsync later
            // collects the edited values back with GetExtras.
            builder.AddComponentParameter(43, "ExtraDictionary", (IDictionary<string, object>)Item.AsIExtras().ExtraDictionary);
            // Stores the editor instance so SubmitAsync can call GetExtras on it.
            builder.AddComponentReferenceCapture(44, value => extraColumnEditor = (ExtraColumnEditor)value);
            builder.CloseComponent();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "row justify-content-center py-4");
            // Blazor writes a boolean hidden attribute only when it is true, so the button row
            // disappears in view mode and shows otherwise.
            builder.AddAttribute(52, "hidden", isViewing);
            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-md-12 d-flex align-items-end justify-content-center");
            builder.OpenComponent<RadzenButton>(55);
            // As a submit button it triggers the form's Submit callback, which leads to
            // SubmitAsync.
            builder.AddComponentParameter(56, "ButtonType", Radzen.ButtonType.Submit);
            builder.AddComponentParameter(57, "Icon", "save");
            builder.AddComponentParameter(58, "Text", "Save");
            builder.AddComponentParameter(59, "Disabled", isViewing);
            builder.CloseComponent();
            builder.OpenComponent<RadzenButton>(60);
            builder.AddComponentParameter(61, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(62, "Icon", "cancel");
            builder.AddComponentParameter(63, "Style", "display: inline-block; margin-left: 10px;");
            builder.AddComponentParameter(64, "Text", "Cancel");
            // A plain click button, so it closes the dialog without going through form submission.
            builder.AddComponentParameter(65, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds one row with a col-4 label and a col-8 numeric input. Callers pass the current
        /// value, a setter, and an expression for the same property, and the three must agree or
        /// the form will track the wrong field.
        /// </summary>
        private void AddNumericRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder,
            decimal? value, Action<decimal?> setValue, Expression<Func<decimal?>> valueExpression)
        {
            // The region scopes the inner sequence numbers to this call, which lets every row use
            // 0 to 12.
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            AddLabelCell(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenNumeric<decimal?>>(5);
            builder.AddComponentParameter(6, "Name", name);
            builder.AddComponentParameter(7, "class", "w-100");
            builder.AddComponentParameter(8, "Disabled", isViewing);
            builder.AddComponentParameter(9, "Placeholder", placeholder);
            builder.AddComponentParameter(10, "Value", value);
            // The callback is created with this as the receiver, so after the setter runs the
            // dialog re-renders with the new value.
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, setValue));
            builder.AddComponentParameter(12, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shared by the numeric rows and the date row; it is always called with sequence 2, which
        /// opens a region inside the row so its own numbers 0 to 4 stay local.
        /// </summary>
        private static void AddLabelCell(RenderTreeBuilder builder, int sequence, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(2);
            builder.AddComponentParameter(3, "class", "dialogTextSize");
            builder.AddComponentParameter(4, "Text", label);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
