/*
 * Renders the add, edit or view form for one daily sand disposal desander record by wrapping the
 * shared DailyDialog component and handing it the form fields as child content. Outside view mode,
 * OnInitializedAsync loads the desander entities through a scoped generic service to feed the name
 * autocomplete. BuildRenderTree passes Item, CustomColumns, MenuAction and the viewing flag to
 * DailyDialog along with BuildFields. BuildFields emits one labeled row per property through
 * AddRow and the input helpers. Each input binds Value, ValueChanged and ValueExpression to a
 * property of Item, so edits are written straight into the Item parameter object.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Models;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Brinotro.Core.Domain.Services;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using Brinotro.Core.Domain.Extensions;

namespace FensaNor.CentralizedDatabaseSystem.Shared.SandDisposalDesander
{
    /// <summary>
    /// Item must be set before rendering, because BuildFields reads its properties directly with no
    /// null check.
    /// </summary>
    public class SandDisposalDesanderDialog : ComponentBase, IDailyDialog<DailySandDisposalDesander>
    {
        [Parameter]
        public DailySandDisposalDesander Item { get; set; }
        [Parameter]
        public int MenuAction { get; set; }
        [Parameter]
        public IEnumerable<CustomColumn>? CustomColumns { get; set; }
        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = null!;

        /// <summary>
        /// Stays null in view mode and until the load in OnInitializedAsync finishes, so the
        /// autocomplete receives null Data in those cases.
        /// </summary>
        private IEnumerable<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders.SandDisposalDesander>? datas;

        /// <summary>
        /// Compares the int parameter with the View member of the MenuAction enum. It drives
        /// Disabled on every input except the Date picker, which has its own rule.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override async Task OnInitializedAsync()
        {
            // View mode disables all inputs, so the suggestion list is not loaded at all.
            if(!isViewing)
            {
                // The scope is disposed when the method returns, after the await. The query is
                // materialized with ToCollectionAsync first, so datas holds a finished collection
                // instead of a query tied to the disposed scope.
                using var scope = ServiceProvider.CreateScope();
                var unitOfWork = scope.ServiceProvider.GetRequiredService<IUnitGenericService<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders.SandDisposalDesander, ICentralizedDatabaseSystemUnitOfWork>>();
                // The resolved unit service is cast to IGenericService to reach Get(). An
                // InvalidCastException follows if the registered implementation does not also
                // implement that interface.
                datas = await ((IGenericService<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders.SandDisposalDesander>)unitOfWork).Get().ToCollectionAsync();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals, so the diff can match each attribute across
            // renders.
            builder.OpenComponent<DailyDialog<DailySandDisposalDesander>>(0);
            builder.AddAttribute(1, "Item", Item);
            builder.AddAttribute(2, "CustomColumns", CustomColumns);
            builder.AddAttribute(3, "MenuAction", MenuAction);
            builder.AddAttribute(4, "IsViewing", isViewing);
            // The method group is passed as a RenderFragment. DailyDialog invokes it when it
            // renders, so the fields read the current Item and datas at that point.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each row gets its own region sequence from 0 to 23. Sequence numbers restart inside each
        /// region, so the helpers can reuse the same numbers without clashing between rows.
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            // The autocomplete binds to a plain string and shows the Name of each loaded entity as
            // a suggestion. The user can still type a name that is not in the list.
            AddRow(builder, 0, "Sand Disposal Desander Name", fields =>
            {
                fields.OpenComponent<RadzenAutoComplete>(0);
                fields.AddAttribute(1, "Name", "SandDisposalDesanderName");
                fields.AddAttribute(2, "class", "w-100");
                fields.AddAttribute(3, "Data", datas);
                fields.AddAttribute(4, "Disabled", isViewing);
                fields.AddAttribute(5, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                fields.AddAttribute(6, "Placeholder", "Enter sand disposal desander name ...");
                fields.AddAttribute(7, "TextProperty", "Name");
                fields.AddAttribute(8, "Value", Item.SandDisposalDesanderName);
                fields.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.SandDisposalDesanderName = value));
                // ValueExpression tells the form's validation which field this input edits, so the
                // required validator below can check it.
                fields.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => Item.SandDisposalDesanderName));
                fields.CloseComponent();
                // Sequence 11 follows the autocomplete's 0 to 10. The component name matches the
                // Name attribute set above, which is how the validator finds its input.
                AddRequiredValidator(fields, 11, "SandDisposalDesanderName", "Sand disposal desander name is required");
            });

            AddRow(builder, 1, "Status", fields =>
            {
                fields.OpenComponent<RadzenDropDown<string>>(0);
                fields.AddAttribute(1, "id", "Status");
                fields.AddAttribute(2, "Name", "Status");
                fields.AddAttribute(3, "Disabled", isViewing);
                // The dropdown's choices come from the string list in StatusFilter.Statuses, and
                // its value is bound as a string.
                fields.AddAttribute(4, "Data", StatusFilter.Statuses);
                fields.AddAttribute(5, "Value", Item.Status);
                fields.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Status = value));
                fields.AddAttribute(7, "ValueExpression", (Expression<Func<string>>)(() => Item.Status));
                fields.CloseComponent();
                AddRequiredValidator(fields, 8, "Status", "Status is required");
            });

            // Every text area row is required, because AddTextArea always attaches a required
            // validator using the message given here.
            AddRow(builder, 2, "Status Remark", fields =>
                AddTextArea(fields, "StatusRemark", "Enter remark...", Item.StatusRemark, value => Item.StatusRemark = value, () => Item.StatusRemark, "Remark is required"));

            AddRow(builder, 3, "Last Sand Jetting Date", fields =>
                AddDatePicker(fields, isViewing, Item.LastSandJettingDateUI, value => Item.LastSandJettingDateUI = value, () => Item.LastSandJettingDateUI));

            AddRow(builder, 4, "Next Sand Jetting Date", fields =>
                AddDatePicker(fields, isViewing, Item.NextSandJettingDateUI, value => Item.NextSandJettingDateUI = value, () => Item.NextSandJettingDateUI));

            // Numeric rows get no validator. TValue is inferred from the property type, so
            // nullable and non-nullable numbers both work here.
            AddRow(builder, 5, "No. of East Cluster Jetting Cycle", fields =>
                AddNumeric(fields, "EastClusterJettingCycleNumber", "Enter no. of east cluster jetting cycle ...", Item.EastClusterJettingCycleNumber, value => Item.EastClusterJettingCycleNumber = value, () => Item.EastClusterJettingCycleNumber));

            AddRow(builder, 6, "No. of West Cluster Jetting Cycle", fields =>
                AddNumeric(fields, "WestClusterJettingCycleNumber", "Enter no. of west cluster jetting cycle ...", Item.WestClusterJettingCycleNumber, value => Item.WestClusterJettingCycleNumber = value, () => Item.WestClusterJettingCycleNumber));

            AddRow(builder, 7, "Pump Jetting Pressure", fields =>
                AddNumeric(fields, "PumpJettingPressure", "Enter pump jetting pressure ...", Item.PumpJettingPressure, value => Item.PumpJettingPressure = value, () => Item.PumpJettingPressure));

            AddRow(builder, 8, "Jetting Flow Rate", fields =>
                AddTextArea(fields, "JettingFlowRate", "Enter jetting flow rate...", Item.JettingFlowRate, value => Item.JettingFlowRate = value, () => Item.JettingFlowRate, "JettingFlowRate is required"));

            AddRow(builder, 9, "Last Sand Disposal Date", fields =>
                AddDatePicker(fields, isViewing, Item.LastSandDisposalDateUI, value => Item.LastSandDisposalDateUI = value, () => Item.LastSandDisposalDateUI));

            AddRow(builder, 10, "Next Sand Disposal Date", fields =>
                AddDatePicker(fields, isViewing, Item.NextSandDisposalDateUI, value => Item.NextSandDisposalDateUI = value, () => Item.NextSandDisposalDateUI));

            AddRow(builder, 11, "No. of Drum Collected", fields =>
                AddNumeric(fields, "DrumCollectedNumber", "Enter no. of drum collected ...", Item.DrumCollectedNumber, value => Item.DrumCollectedNumber = value, () => Item.DrumCollectedNumber));

            AddRow(builder, 12, "Accumulated Sand Disposed", fields =>
                AddNumeric(fields, "AccumulatedSandDisposed", "Enter accumulated sand disposed ...", Item.AccumulatedSandDisposed, value => Item.AccumulatedSandDisposed = value, () => Item.AccumulatedSandDisposed));

            AddRow(builder, 13, "Highest Mercury Reading", fields =>
                AddNumeric(fields, "HighestMercuryReading", "Enter highest mercury reading ...", Item.HighestMercuryReading, value => Item.HighestMercuryReading = value, () => Item.HighestMercuryReading));

            AddRow(builder, 14, "Spare Empty Drum", fields =>
                AddNumeric(fields, "SpareEmptyDrum", "Enter spare empty drum number ...", Item.SpareEmptyDrum, value => Item.SpareEmptyDrum = value, () => Item.SpareEmptyDrum));

            AddRow(builder, 15, "Sand Jetting Remarks", fields =>
                AddTextArea(fields, "SandJettingRemarks", "Enter remark...", Item.SandJettingRemarks, value => Item.SandJettingRemarks = value, () => Item.SandJettingRemarks, "Remark is required"));

            AddRow(builder, 16, "Drum Height", fields =>
                AddNumeric(fields, "DrumHeight", "Enter drum height ...", Item.DrumHeight, value => Item.DrumHeight = value, () => Item.DrumHeight));

            AddRow(builder, 17, "Initial Drum Weight", fields =>
                AddNumeric(fields, "InitialDrumWeight", "Enter initial drum weight ...", Item.InitialDrumWeight, value => Item.InitialDrumWeight = value, () => Item.InitialDrumWeight));

            AddRow(builder, 18, "Initial Sand Height Inside Drum", fields =>
                AddNumeric(fields, "InitialSandHeightInsideDrum", "Enter initial sand height inside drum ...", Item.InitialSandHeightInsideDrum, value => Item.InitialSandHeightInsideDrum = value, () => Item.InitialSandHeightInsideDrum));

            AddRow(builder, 19, "Sand Height After Disposal", fields =>
                AddNumeric(fields, "SandHeightAfterDisposal", "Enter sand height after disposal ...", Item.SandHeightAfterDisposal, value => Item.SandHeightAfterDisposal = value, () => Item.SandHeightAfterDisposal));

            AddRow(builder, 20, "Water Height After Disposal", fields =>
                AddNumeric(fields, "WaterHeightAfterDisposal", "Enter water height after disposal ...", Item.WaterHeightAfterDisposal, value => Item.WaterHeightAfterDisposal = value, () => Item.WaterHeightAfterDisposal));

            AddRow(builder, 21, "Drums Weight After Disposal", fields =>
                AddNumeric(fields, "DrumsWeightAfterDisposal", "Enter drums weight after disposal ...", Item.DrumsWeightAfterDisposal, value => Item.DrumsWeightAfterDisposal = value, () => Item.DrumsWeightAfterDisposal));

            AddRow(builder, 22, "Notes", fields =>
                AddTextArea(fields, "Notes", "Enter notes...", Item.Notes, value => Item.Notes = value, () => Item.Notes, "Notes is required"));

            // The date can be edited only when creating a record. For example, Id 0 in add mode
            // leaves the picker enabled, while Id 5 in edit mode disables it.
            AddRow(builder, 23, "Date", fields =>
                AddDatePicker(fields, Item.Id > 0 || isViewing, Item.DateUI, value => Item.DateUI = value, () => Item.DateUI));
        }

        /// <summary>
        /// Lays out a label in a col-4 column and the content in a col-8 column of a
        /// Bootstrap-style row. The region keeps the inner sequence numbers 0 to 9 separate from
        /// the caller's numbering.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment content)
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
            // Adding the RenderFragment runs the content delegate at this spot, inside the col-8
            // div.
            builder.AddContent(9, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The name is used both as the input's Name and as the validator's Component, so the two
        /// stay linked. The input is disabled whenever isViewing is true.
        /// </summary>
        private void AddTextArea(RenderTreeBuilder builder, string name, string placeholder, string value, Action<string> setValue, Expression<Func<string>> valueExpression, string requiredText)
        {
            builder.OpenComponent<RadzenTextArea>(0);
            builder.AddAttribute(1, "Name", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Placeholder", placeholder);
            builder.AddAttribute(4, "Disabled", isViewing);
            builder.AddAttribute(5, "Value", value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
            // Sequence 8 follows the text area's attributes 0 to 7 within the same region.
            AddRequiredValidator(builder, 8, name, requiredText);
        }

        /// <summary>
        /// The name is set as both the element id and the Name attribute. No required validator is
        /// added, so the field may be left empty.
        /// </summary>
        private void AddNumeric<TValue>(RenderTreeBuilder builder, string name, string placeholder, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
        {
            builder.OpenComponent<RadzenNumeric<TValue>>(0);
            builder.AddAttribute(1, "id", name);
            builder.AddAttribute(2, "class", "w-100");
            builder.AddAttribute(3, "Disabled", isViewing);
            builder.AddAttribute(4, "Placeholder", placeholder);
            builder.AddAttribute(5, "Name", name);
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.AddAttribute(8, "ValueExpression", valueExpression);
            builder.CloseComponent();
        }

        /// <summary>
        /// This helper takes a disabled argument instead of reading isViewing, so the Date row can
        /// add its Id-based lock. Format "d" with ShowTime false shows the date only, without a
        /// time of day.
        /// </summary>
        private void AddDatePicker<TValue>(RenderTreeBuilder builder, bool disabled, TValue value, Action<TValue> setValue, Expression<Func<TValue>> valueExpression)
        {
            builder.OpenComponent<RadzenDatePicker<TValue>>(0);
            builder.AddAttribute(1, "class", "w-100");
            builder.AddAttribute(2, "DateFormat", "d");
            builder.AddAttribute(3, "ShowTime", false);
            builder.AddAttribute(4, "Disabled", disabled);
            // The value is boxed to object? before being passed as the Value attribute.
            builder.AddAttribute(5, "Value", (object?)value);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.AddAttribute(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
        }

        /// <summary>
        /// The validator is wrapped in its own region at the caller's sequence, so its inner
        /// numbers 0 to 3 cannot clash with the surrounding input's numbers. Popup false shows the
        /// message inline under the field.
        /// </summary>
        private static void AddRequiredValidator(RenderTreeBuilder builder, int sequence, string component, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenRequiredValidator>(0);
            builder.AddAttribute(1, "Component", component);
            builder.AddAttribute(2, "Text", text);
            builder.AddAttribute(3, "Popup", false);
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
