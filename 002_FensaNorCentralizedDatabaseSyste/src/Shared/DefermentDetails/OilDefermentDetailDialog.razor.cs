/*
 * Shows an oil deferment record in a Radzen dialog form that is built in code with
 * RenderTreeBuilder, either for editing or, when MenuAction is View, for read-only display. Five
 * enum fields are edited through drop-downs that show localized text. Per-enum dictionaries map
 * that text back to the enum member name; they are filled once in OnInitializedAsync and partly
 * refilled when the downtime category or the primary cause changes. Every other input writes
 * straight into Item through its ValueChanged lambda. The five drop-down selections stay in the dd
 * fields until SubmitAsync parses them into Item and closes the dialog with true. Picking a date
 * derives the month, year, day count and duration that are shown in read-only rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails
{
    /// <summary>
    /// A code-behind Blazor component with no markup. It renders through BuildRenderTree and a set
    /// of row helpers that share one layout: a col-4 label cell and a col-8 input cell inside a row
    /// div.
    /// </summary>
    public class OilDefermentDetailDialog : ComponentBase
    {
        /// <summary>
        /// The record being edited. The form binds to it directly, so each change is written into
        /// this object as the user makes it, before any submit.
        /// </summary>
        [Parameter]
        public OilDefermentDetail Item { get; set; }

        /// <summary>
        /// Checked only by isViewing against Commons.MenuAction.View. Any other value leaves the
        /// form editable.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; }

        /// <summary>
        /// Gets or sets the dialog service.
        /// </summary>
        /// <value>The dialog service.</value>
        [Inject]
        private DialogService DialogService { get; set; }

        /// <summary>
        /// Used both to show enum member names and to build the dictionary keys. The selections set
        /// in OnInitializedAsync match those keys only because both go through this same localizer.
        /// </summary>
        [Inject]
        private IStringLocalizer<Resource> stringLocalizer { get; set; }

        /// <summary>
        /// Each holds the currently selected drop-down text in its localized form, not the enum
        /// name. SubmitAsync looks it up in the matching dictionary, so it must be empty or one of
        /// that dictionary's keys.
        /// </summary>
        private string ddDowntimeCategory = string.Empty;
        private string ddDowntimeType = string.Empty;
        private string ddPrimaryCause = string.Empty;
        private string ddSecondaryCause = string.Empty;
        private string ddStatus = string.Empty;

        /// <summary>
        /// True only when MenuAction equals View. Editable inputs take it as their Disabled value,
        /// and the button row is hidden by it.
        /// </summary>
        private bool isViewing
        {
            get
            {
                if (MenuAction == (int)Commons.MenuAction.View)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Each maps localized display text to an enum member name. The keys feed the drop-downs
        /// and the values go to Enum.Parse on submit. Dictionary.Add throws if two members of one
        /// enum localize to the same text.
        /// </summary>
        private readonly Dictionary<string, string> downtimeCategorydict = new();
        private readonly Dictionary<string, string> downtimeTypedict = new();
        private readonly Dictionary<string, string> primaryCausedict = new();
        private readonly Dictionary<string, string> secondaryCausedict = new();
        private readonly Dictionary<string, string> statusdict = new();

        /// <summary>
        /// Runs from the form's Submit callback after the template form has checked its validators.
        /// An empty selection becomes null. Otherwise the text is looked up in its dictionary and
        /// the member name is parsed. For example, if ddStatus holds the localized text of some
        /// status member, statusdict returns that member's name and Enum.Parse gives the member
        /// back.
        /// </summary>
        protected Task SubmitAsync(OilDefermentDetail arg)
        {
            arg.DowntimeCategory = !string.IsNullOrEmpty(ddDowntimeCategory) ? Enum.Parse<DefermentDetailDowntimeCategory>(downtimeCategorydict[ddDowntimeCategory]) : null;
            arg.DowntimeType = !string.IsNullOrEmpty(ddDowntimeType) ? Enum.Parse<DefermentDetailDowntimeType>(downtimeTypedict[ddDowntimeType]) : null;
            arg.PrimaryCause = !string.IsNullOrEmpty(ddPrimaryCause) ? Enum.Parse<DefermentDetailPrimaryCause>(primaryCausedict[ddPrimaryCause]) : null;
            arg.SecondaryCause = !string.IsNullOrEmpty(ddSecondaryCause) ? Enum.Parse<DefermentDetailSecondaryCause>(secondaryCausedict[ddSecondaryCause]) : null;
            arg.Status = !string.IsNullOrEmpty(ddStatus) ? Enum.Parse<DefermentDetailStatus>(statusdict[ddStatus]) : null;
            // Closing with true reports a save to whoever opened the dialog; the other fields were
            // already written into Item by their bindings.
            DialogService.Close(true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets each selection to the localized text of Item's current value first, then builds the
        /// dictionaries. The not-null checks pass for the initial empty strings, so all five
        /// assignments run.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            if (ddDowntimeCategory is not null)
                ddDowntimeCategory = stringLocalizer[Item.DowntimeCategory.ToString()];
            if (ddDowntimeType is not null)
                ddDowntimeType = stringLocalizer[Item.DowntimeType.ToString()];
            if (ddPrimaryCause is not null)
                ddPrimaryCause = stringLocalizer[Item.PrimaryCause.ToString()];
            if (ddSecondaryCause is not null)
                ddSecondaryCause = stringLocalizer[Item.SecondaryCause.ToString()];
            if (ddStatus is not null)
                ddStatus = stringLocalizer[Item.Status.ToString()];
            // The downtime type and secondary cause lists start with every member. They are
            // narrowed only when the category or primary cause changes.
            return LoadAllDefermentEnum();
        }

        /// <summary>
        /// Closes the dialog with false. Values that the bindings have already written into Item
        /// stay there.
        /// </summary>
        private void Cancel()
        {
            DialogService.Close(false);
        }

        /// <summary>
        /// Adds every member of each enum in the order Enum.GetValues returns them. It runs once,
        /// from OnInitializedAsync; a second call would Add existing keys and throw. The work is
        /// synchronous, so it returns a completed task.
        /// </summary>
        private Task LoadAllDefermentEnum()
        {
            foreach (DefermentDetailDowntimeCategory downtimeCategory in Enum.GetValues(typeof(DefermentDetailDowntimeCategory)).Cast<DefermentDetailDowntimeCategory>())
            {
                downtimeCategorydict.Add(stringLocalizer[downtimeCategory.ToString()], downtimeCategory.ToString());
            }
            foreach (DefermentDetailDowntimeType downtimeType in Enum.GetValues(typeof(DefermentDetailDowntimeType)).Cast<DefermentDetailDowntimeType>())
            {
                downtimeTypedict.Add(stringLocalizer[downtimeType.ToString()], downtimeType.ToString());
            }
            foreach (DefermentDetailPrimaryCause primaryCause in Enum.GetValues(typeof(DefermentDetailPrimaryCause)).Cast<DefermentDetailPrimaryCause>())
            {
                primaryCausedict.Add(stringLocalizer[primaryCause.ToString()], primaryCause.ToString());
            }
            foreach (DefermentDetailSecondaryCause secondaryCause in Enum.GetValues(typeof(DefermentDetailSecondaryCause)).Cast<DefermentDetailSecondaryCause>())
            {
                secondaryCausedict.Add(stringLocalizer[secondaryCause.ToString()], secondaryCause.ToString());
            }
            foreach (DefermentDetailStatus status in Enum.GetValues(typeof(DefermentDetailStatus)).Cast<DefermentDetailStatus>())
            {
                statusdict.Add(stringLocalizer[status.ToString()], status.ToString());
            }
            return Task.CompletedTask;
        }

        private void OnStartDateChange(AntDesign.DateTimeChangedEventArgs args)
        {
            // The month, total days and year are all derived from the start date. For example, a
            // start of 2024/02/10 gives "Feb" in the current culture, 29 days and "2024".
            // Nothing is derived if the picker reports no date.
            if (!args.Date.HasValue)
                return;
            Item.Month = args.Date.Value.ToString("MMM");
            Item.TotalDays = DateTime.DaysInMonth(args.Date.Value.Year, args.Date.Value.Month);
            Item.Year = args.Date.Value.Year.ToString();
        }

        private void OnEndDateChange(AntDesign.DateTimeChangedEventArgs args)
        {
            // The duration is the fractional number of days between the picked end and
            // Item.StartDate, which is not the StartDateUI value the start picker binds. For
            // example, a start at 06:00 and an end at 18:00 the next day give 1.5, shown as 1.50
            // by the 0.00 format. An end before the start gives a negative value.
            Item.DurationDay = (args.Date.Value - Item.StartDate).TotalDays;
        }

        /// <summary>
        /// Compares the selected display text, not the enum name. Text that is exactly PD keeps
        /// downtime types whose names start with P, and exactly UPD keeps those starting with U.
        /// Any other text, an empty selection included, restores the full list.
        /// </summary>
        private void OnDowntimeCategoryChanged()
        {
            if (ddDowntimeCategory.Equals("PD"))
            {
                UpdateDowntimeTypeDropdown("P");
            }
            else if (ddDowntimeCategory.Equals("UPD"))
            {
                UpdateDowntimeTypeDropdown("U");
            }
            else
            {
                UpdateDowntimeTypeDropdown(string.Empty);
            }
        }

        private void UpdateDowntimeTypeDropdown(string keyword)
        {
            // The list is cleared before refilling. A previous text that is no longer a key is
            // cleared afterwards.
            downtimeTypedict.Clear();
            foreach (DefermentDetailDowntimeType downtimeType in Enum.GetValues(typeof(DefermentDetailDowntimeType)).Cast<DefermentDetailDowntimeType>())
            {
                // An empty keyword keeps every member.
                if (keyword.Equals(string.Empty))
                {
                    downtimeTypedict.Add(stringLocalizer[downtimeType.ToString()], downtimeType.ToString());
                }
                else if (downtimeType.ToString().First().ToString().Contains(keyword))
                {
                    // Only the first character of the member name is tested. With keyword U, a
                    // name starting with U is kept, but a name that has U only later is not.
                    downtimeTypedict.Add(stringLocalizer[downtimeType.ToString()], downtimeType.ToString());
                }
            }
            // This keeps the rule SubmitAsync depends on: the selection is either empty or a
            // current key.
            if (!string.IsNullOrEmpty(ddDowntimeType) && !downtimeTypedict.ContainsKey(ddDowntimeType))
                ddDowntimeType = string.Empty;
        }

        /// <summary>
        /// Maps the exact display texts Well, Operations, Rotating, Process and External to the
        /// letters W, O, R, P and E. Any other text lists every secondary cause.
        /// </summary>
        private void OnPrimaryCauseChanged()
        {
            if (ddPrimaryCause.Equals("Well"))
            {
                UpdateSecondaryCauseDropdown("W");
            }
            else if (ddPrimaryCause.Equals("Operations"))
            {
                UpdateSecondaryCauseDropdown("O");
            }
            else if (ddPrimaryCause.Equals("Rotating"))
            {
                UpdateSecondaryCauseDropdown("R");
            }
            else if (ddPrimaryCause.Equals("Process"))
            {
                UpdateSecondaryCauseDropdown("P");
            }
            else if (ddPrimaryCause.Equals("External"))
            {
                UpdateSecondaryCauseDropdown("E");
            }
            else
            {
                UpdateSecondaryCauseDropdown(string.Empty);
            }
        }

        /// <summary>
        /// Unlike the downtime type filter, this one matches the keyword anywhere in the member
        /// name, case-sensitively. So keyword O keeps any name with a capital O in any position,
        /// not only at the start. Like its counterpart, it clears the list first and drops a
        /// selection that is no longer a key.
        /// </summary>
        private void UpdateSecondaryCauseDropdown(string keyword)
        {
            secondaryCausedict.Clear();
            foreach (DefermentDetailSecondaryCause secondaryCause in Enum.GetValues(typeof(DefermentDetailSecondaryCause)).Cast<DefermentDetailSecondaryCause>())
            {
                if (keyword.Equals(string.Empty))
                {
                    secondaryCausedict.Add(stringLocalizer[secondaryCause.ToString()], secondaryCause.ToString());
                }
                else if (secondaryCause.ToString().Contains(keyword))
                {
                    secondaryCausedict.Add(stringLocalizer[secondaryCause.ToString()], secondaryCause.ToString());
                }
            }
            if (!string.IsNullOrEmpty(ddSecondaryCause) && !secondaryCausedict.ContainsKey(ddSecondaryCause))
                ddSecondaryCause = string.Empty;
        }

        /// <summary>
        /// Wraps the form in a RadzenTemplateForm bound to Item with SubmitAsync as its Submit
        /// handler. The ChildContent fragment ignores the EditContext it receives and renders
        /// BuildFormContent.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenTemplateForm<OilDefermentDetail>>(0);
            builder.AddComponentParameter(1, "Data", Item);
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<OilDefermentDetail>(this, SubmitAsync));
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
        }

        /// <summary>
        /// Rows render top to bottom in call order. Each helper opens its own region, so the
        /// numbers 10 to 35 here only need to differ among these calls, and each helper can restart
        /// its own sequence numbers at 0. A new row needs a number not yet used here.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            // The last argument is the required message. Passing null, as the way-forward row
            // does, adds no validator. Drop-downs and date pickers never get one.
            BuildTextBoxRow(builder, 10, "No", "No", "Enter No...", Item.No, value => Item.No = value, () => Item.No, "No is required");
            BuildTextBoxRow(builder, 11, "Reporting", "DefermentDetailReporting", "Enter reporting...", Item.Reporting, value => Item.Reporting = value, () => Item.Reporting, "Reporting is required");
            BuildTextBoxRow(builder, 12, "Field", "DefermentDetailField", "Enter field...", Item.Field, value => Item.Field = value, () => Item.Field, "Field is required");
            BuildTextBoxRow(builder, 13, "Facility / Platform", "DefermentDetailFacility", "Enter facility / platform...", Item.Facility_Platform, value => Item.Facility_Platform = value, () => Item.Facility_Platform, "Facility / Platform is required");
            BuildDropDownRow(builder, 14, "Downtime Category", downtimeCategorydict.Keys, "Select downtime category...", ddDowntimeCategory, value => ddDowntimeCategory = value, () => ddDowntimeCategory, OnDowntimeCategoryChanged);
            // The pickers bind the StartDateUI and EndDateUI properties, while their change
            // handlers fill Month, Year, TotalDays and DurationDay.
            BuildDatePickerRow(builder, 15, "Start Date", Item.StartDateUI, value => Item.StartDateUI = value, () => Item.StartDateUI, OnStartDateChange);
            BuildDatePickerRow(builder, 16, "End Date", Item.EndDateUI, value => Item.EndDateUI = value, () => Item.EndDateUI, OnEndDateChange);
            BuildDropDownRow(builder, 17, "Primary Cause", primaryCausedict.Keys, "Select primary cause...", ddPrimaryCause, value => ddPrimaryCause = value, () => ddPrimaryCause, OnPrimaryCauseChanged);
            BuildDropDownRow(builder, 18, "Secondary Cause", secondaryCausedict.Keys, "Select secondary cause...", ddSecondaryCause, value => ddSecondaryCause = value, () => ddSecondaryCause, null);
            BuildNumericRow(builder, 19, "Cumulative Volume (MMscf)", "CumulativeVolume", "Enter Cumulative Volume (MMscf) ...", Item.CumulativeVolume_kb, value => Item.CumulativeVolume_kb = value, () => Item.CumulativeVolume_kb, "Cumulative Volume (MMscf) is required");
            BuildNumericRow(builder, 20, "Annualized Loss (MMscf/d)", "AnnualizedLoss", "Enter annualized Loss (MMscf/d) ...", Item.AnnualizedLoss_MMscfd, value => Item.AnnualizedLoss_MMscfd = value, () => Item.AnnualizedLoss_MMscfd, "Annualized Loss (MMscf/d) is required");
            BuildDropDownRow(builder, 21, "Downtime Type", downtimeTypedict.Keys, "Select downtime type...", ddDowntimeType, value => ddDowntimeType = value, () => ddDowntimeType, null);
            BuildTextAreaRow(builder, 22, "Problem Statement / Remark", "ProblemStatementRemark", "Enter problem statement / remark...", Item.ProblemStatement_Remark, value => Item.ProblemStatement_Remark = value, () => Item.ProblemStatement_Remark, "Problem Statement / Remark is required");
            BuildTextAreaRow(builder, 23, "Way Forward Description", "WayForwardDescription", "Enter way forward description...", Item.WayForwardDescription, value => Item.WayForwardDescription = value, () => Item.WayForwardDescription, null);
            BuildDropDownRow(builder, 24, "Status", statusdict.Keys, "Select status...", ddStatus, value => ddStatus = value, () => ddStatus, null);
            BuildNumericRow(builder, 25, "HL Capacity", "HLCapacity", "Enter HL Capacity ...", Item.HLCapacity, value => Item.HLCapacity = value, () => Item.HLCapacity, "HL Capacity is required");
            BuildNumericRow(builder, 26, "LY Capacity", "LYCapacity", "Enter LY Capacity ...", Item.LYCapacity, value => Item.LYCapacity = value, () => Item.LYCapacity, "LY Capacity is required");
            BuildNumericRow(builder, 27, "BU Capacity", "BUCapacity", "Enter BU Capacity ...", Item.BUCapacity, value => Item.BUCapacity = value, () => Item.BUCapacity, "BU Capacity is required");
            BuildNumericRow(builder, 28, "HL Loss (MMscfd)", "HL_Loss_MMscfd", "Enter HL Loss (MMscfd) ...", Item.HL_Loss_MMscfd, value => Item.HL_Loss_MMscfd = value, () => Item.HL_Loss_MMscfd, "HL Loss (MMscfd) is required");
            BuildNumericRow(builder, 29, "LY Loss (MMscfd)", "LY_Loss_MMscfd", "Enter LY Loss (MMscfd) ...", Item.LY_Loss_MMscfd, value => Item.LY_Loss_MMscfd = value, () => Item.LY_Loss_MMscfd, "LY Loss (MMscfd) is required");
            BuildNumericRow(builder, 30, "BU Loss (MMscfd)", "BU_Loss_MMscfd", "Enter BU Loss (MMscfd) ...", Item.BU_Loss_MMscfd, value => Item.BU_Loss_MMscfd = value, () => Item.BU_Loss_MMscfd, "BU Loss (MMscfd) is required");
            // These rows are always disabled. In this form their values change only through the
            // date change handlers.
            BuildReadOnlyTextBoxRow(builder, 31, "Month", Item.Month, value => Item.Month = value, () => Item.Month);
            BuildReadOnlyTextBoxRow(builder, 32, "Year", Item.Year, value => Item.Year = value, () => Item.Year);
            // TValue is inferred from the property type. The 0.00 format shows two decimals, while
            // Total Days passes null and keeps the numeric's default format.
            BuildReadOnlyNumericRow(builder, 33, "Duration (day)", "0.00", Item.DurationDay, value => Item.DurationDay = value, () => Item.DurationDay);
            BuildReadOnlyNumericRow(builder, 34, "Total Days", null, Item.TotalDays, value => Item.TotalDays = value, () => Item.TotalDays);
            BuildButtonRow(builder, 35);

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region lets the caller place the label at a single sequence number while the label
        /// reuses 0 to 4 inside it.
        /// </summary>
        private void BuildLabel(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-4 align-items-center d-flex");
            builder.OpenComponent<RadzenLabel>(2);
            builder.AddComponentParameter(3, "class", "dialogTextSize");
            builder.AddComponentParameter(4, "Text", text);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Finds its input by the Name given to that input, so the name passed here must match the
        /// input's Name. Popup false shows the message inline under the field. A null text emits
        /// nothing.
        /// </summary>
        private void BuildRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
        {
            if (text is null)
                return;

            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenRequiredValidator>(0);
            builder.AddComponentParameter(1, "Component", component);
            builder.AddComponentParameter(2, "Text", text);
            builder.AddComponentParameter(3, "Popup", false);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Value, ValueChanged and ValueExpression together form the two-way binding. The lambda
        /// writes the new value into Item, and the expression tells the form's EditContext which
        /// property the field stands for, which validation needs.
        /// </summary>
        private void BuildTextBoxRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression, string requiredText)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenTextBox>(5);
            builder.AddComponentParameter(6, "Name", name);
            builder.AddComponentParameter(7, "class", "w-100");
            builder.AddComponentParameter(8, "Placeholder", placeholder);
            builder.AddComponentParameter(9, "Disabled", isViewing);
            builder.AddComponentParameter(10, "Value", value);
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(12, "ValueExpression", valueExpression);
            builder.CloseComponent();
            BuildRequiredValidator(builder, 13, name, requiredText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Always disabled and given no Name, so no validator targets it. It still receives the
        /// full binding triple that the other rows use.
        /// </summary>
        private void BuildReadOnlyTextBoxRow(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenTextBox>(5);
            builder.AddComponentParameter(6, "class", "w-100");
            builder.AddComponentParameter(7, "Disabled", true);
            builder.AddComponentParameter(8, "Value", value);
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(10, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same layout and binding as BuildTextBoxRow, with a five-line text area and an optional
        /// required validator.
        /// </summary>
        private void BuildTextAreaRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression, string requiredText)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenTextArea>(5);
            builder.AddComponentParameter(6, "Rows", 5);
            builder.AddComponentParameter(7, "Name", name);
            builder.AddComponentParameter(8, "class", "w-100");
            builder.AddComponentParameter(9, "Placeholder", placeholder);
            builder.AddComponentParameter(10, "Disabled", isViewing);
            builder.AddComponentParameter(11, "Value", value);
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(13, "ValueExpression", valueExpression);
            builder.CloseComponent();
            BuildRequiredValidator(builder, 14, name, requiredText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The data is a set of localized texts, so the bound value is display text, not an enum
        /// name. The cascade handlers read the dd field, so they depend on ValueChanged having
        /// stored the new text before Change runs.
        /// </summary>
        private void BuildDropDownRow(RenderTreeBuilder builder, int sequence, string label, IEnumerable<string> data, string placeholder, string value, Action<string> valueChanged, Expression<Func<string>> valueExpression, Action change)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenDropDown<string>>(5);
            builder.AddComponentParameter(6, "Data", data);
            builder.AddComponentParameter(7, "class", "w-100");
            builder.AddComponentParameter(8, "Placeholder", placeholder);
            builder.AddComponentParameter(9, "Disabled", isViewing);
            // Change is attached only when a handler is given. Skipping sequence 10 is allowed
            // because it stays unused, not reused by another frame.
            if (change is not null)
                builder.AddComponentParameter(10, "Change", EventCallback.Factory.Create<object>(this, change));
            builder.AddComponentParameter(11, "Value", value);
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(13, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Uses an AntDesign picker with a 12-hour time part; a value shows with its time as, for
        /// example, 02:30 PM. OnChange passes the picked date to the handler, and that date may be
        /// empty.
        /// </summary>
        private void BuildDatePickerRow(RenderTreeBuilder builder, int sequence, string label, DateTime value, Action<DateTime> valueChanged, Expression<Func<DateTime>> valueExpression, Action<AntDesign.DateTimeChangedEventArgs> onChange)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<AntDesign.DatePicker<DateTime>>(5);
            builder.AddComponentParameter(6, "Format", "yyyy/MM/dd hh:mm tt");
            // AddComponentParameter takes an object, so these casts wrap the string and the bool
            // in the OneOf types that the picker's parameters declare. A raw string or bool would
            // not match those parameter types.
            builder.AddComponentParameter(7, "ShowTime", (OneOf.OneOf<bool, string>)"hh:mm tt");
            builder.AddComponentParameter(8, "OnChange", EventCallback.Factory.Create(this, onChange));
            builder.AddComponentParameter(9, "Disabled", (OneOf.OneOf<bool, bool[]>)isViewing);
            builder.AddComponentParameter(10, "Value", value);
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(12, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same pattern as BuildTextBoxRow for nullable decimal properties, with the required
        /// validator tied to the numeric's Name.
        /// </summary>
        private void BuildNumericRow(RenderTreeBuilder builder, int sequence, string label, string name, string placeholder, decimal? value, Action<decimal?> valueChanged, Expression<Func<decimal?>> valueExpression, string requiredText)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenNumeric<decimal?>>(5);
            builder.AddComponentParameter(6, "Name", name);
            builder.AddComponentParameter(7, "class", "w-100");
            builder.AddComponentParameter(8, "Disabled", isViewing);
            builder.AddComponentParameter(9, "Placeholder", placeholder);
            builder.AddComponentParameter(10, "Value", value);
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(12, "ValueExpression", valueExpression);
            builder.CloseComponent();
            BuildRequiredValidator(builder, 13, name, requiredText);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Generic so that Duration and Total Days can bind whatever numeric type their properties
        /// have. The Format parameter is added only when one is given.
        /// </summary>
        private void BuildReadOnlyNumericRow<TValue>(RenderTreeBuilder builder, int sequence, string label, string format, TValue value, Action<TValue> valueChanged, Expression<Func<TValue>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row py-2");
            BuildLabel(builder, 2, label);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-8");
            builder.OpenComponent<RadzenNumeric<TValue>>(5);
            builder.AddComponentParameter(6, "class", "w-100");
            if (format is not null)
                builder.AddComponentParameter(7, "Format", format);
            builder.AddComponentParameter(8, "Disabled", true);
            builder.AddComponentParameter(9, "Value", value);
            builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create(this, valueChanged));
            builder.AddComponentParameter(11, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// hidden is a bool attribute: Blazor writes it when isViewing is true and leaves it out
        /// otherwise, so neither button shows in view mode. Save is a submit button, so it goes
        /// through the form's validation and then SubmitAsync. Cancel skips the form and calls
        /// Cancel directly.
        /// </summary>
        private void BuildButtonRow(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row justify-content-center py-4");
            builder.AddAttribute(2, "hidden", isViewing);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-12 d-flex align-items-end justify-content-center");
            builder.OpenComponent<RadzenButton>(5);
            builder.AddComponentParameter(6, "ButtonType", Radzen.ButtonType.Submit);
            builder.AddComponentParameter(7, "Icon", "save");
            builder.AddComponentParameter(8, "Text", "Save");
            builder.AddComponentParameter(9, "Disabled", isViewing);
            builder.CloseComponent();
            builder.OpenComponent<RadzenButton>(10);
            builder.AddComponentParameter(11, "ButtonStyle", ButtonStyle.Light);
            builder.AddComponentParameter(12, "Icon", "cancel");
            builder.AddComponentParameter(13, "Style", "display: inline-block; margin-left: 10px;");
            builder.AddComponentParameter(14, "Text", "Cancel");
            builder.AddComponentParameter(15, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
