/*
 * Builds the edit/view form for a long-term override or inhibit on an alarm or trip by rendering a
 * shared DailyDialog around six labelled field rows. BuildRenderTree hands DailyDialog the record,
 * the mode flags and a fragment from BuildFields, which calls BuildRow once per field. Inside each
 * row, BuildRequiredText or BuildDatePicker draws the input. Every input reads its value from Item
 * and writes edits straight back into the same Item through ValueChanged, so the dialog works on
 * the passed-in object rather than a copy. Whether inputs are locked depends on MenuAction and,
 * for the Date row, on Item.Id.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment
{
    public class LongTermOverridesInhibitsOnAlarmTripDialog : ComponentBase, IDailyDialog<DailyLongTermOverridesInhibitsOnAlarmTrip>
    {
        [Parameter] public DailyLongTermOverridesInhibitsOnAlarmTrip Item { get; set; }
        [Parameter] public int MenuAction { get; set; }
        [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// Recomputed on every read, so a new MenuAction parameter changes the locked state on the
        /// next render.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DailyDialog<DailyLongTermOverridesInhibitsOnAlarmTrip>>(0);
            builder.AddComponentParameter(1, "Item", Item);
            builder.AddComponentParameter(2, "CustomColumns", CustomColumns);
            builder.AddComponentParameter(3, "MenuAction", MenuAction);
            builder.AddComponentParameter(4, "IsViewing", isViewing);
            // DailyDialog renders this fragment as its body, so the rows are built with
            // DailyDialog's builder and not this component's.
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFields);
            builder.CloseComponent();
        }

        /// <summary>
        /// Each lambda receives the row's builder as field and is converted to a RenderFragment.
        /// BuildRow decides where that fragment sits, and the helper decides what input is drawn.
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            BuildRow(builder, 0, "Tag Name", field => BuildRequiredText<RadzenAutoComplete>(
                field, "TagName", "Enter name...", "Name is required",
                Item.TagName, value => Item.TagName = value, () => Item.TagName));

            // Raised Date stays editable for new and existing records and is locked only in view
            // mode.
            BuildRow(builder, 1, "Raised Date", field => BuildDatePicker(
                field, isViewing,
                Item.RaisedDateUI, value => Item.RaisedDateUI = value, () => Item.RaisedDateUI));

            BuildRow(builder, 2, "Maximo Work Order", field => BuildRequiredText<RadzenTextArea>(
                field, "MaximoWorkOrder", "Enter maximo work order...", "Maximo work order is required",
                Item.MaximoWorkOrder, value => Item.MaximoWorkOrder = value, () => Item.MaximoWorkOrder));

            BuildRow(builder, 3, "Location", field => BuildRequiredText<RadzenTextArea>(
                field, "Location", "Enter location...", "Location is required",
                Item.Location, value => Item.Location = value, () => Item.Location));

            BuildRow(builder, 4, "Long Description & Remark", field => BuildRequiredText<RadzenTextArea>(
                field, "LongDescriptionRemark", "Enter remark...", "Remark is required",
                Item.LongDescriptionRemark, value => Item.LongDescriptionRemark = value, () => Item.LongDescriptionRemark));

            // Date locks once the record has an Id above zero, so it can be chosen only when
            // creating. For example, Id 0 in edit mode is editable and Id 5 in edit mode is
            // locked.
            BuildRow(builder, 5, "Date", field => BuildDatePicker(
                field, Item.Id > 0 || isViewing,
                Item.DateUI, value => Item.DateUI = value, () => Item.DateUI));
        }

        /// <summary>
        /// Lays out a label column (col-4) and an input column (col-8). The region gives each row
        /// its own sequence space, so the inner sequence numbers 0 to 9 can repeat across rows
        /// without confusing Blazor's diffing.
        /// </summary>
        private static void BuildRow(RenderTreeBuilder builder, int sequence, string label, RenderFragment field)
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
        /// Renders an input and a required validator that together cover one string field. The
        /// validator finds the input by Name, so name must match across both components. TInput
        /// must accept every parameter set here, or Blazor throws when it assigns an unknown
        /// parameter.
        /// </summary>
        private void BuildRequiredText<TInput>(RenderTreeBuilder builder, string name, string placeholder, string requiredText,
            string value, Action<string> setValue, Expression<Func<string>> valueExpression)
            where TInput : IComponent
        {
            builder.OpenComponent<TInput>(0);
            builder.AddComponentParameter(1, "Name", name);
            builder.AddComponentParameter(2, "class", "w-100");
            builder.AddComponentParameter(3, "Placeholder", placeholder);
            builder.AddComponentParameter(4, "Disabled", isViewing);
            builder.AddComponentParameter(5, "Value", value);
            // The callback targets this component, so an edit re-renders the dialog after setValue
            // updates Item.
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            // ValueExpression tells the validation system which model property this input binds
            // to.
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.CloseComponent();

            builder.OpenComponent<RadzenRequiredValidator>(8);
            builder.AddComponentParameter(9, "Component", name);
            builder.AddComponentParameter(10, "Text", requiredText);
            // With Popup false, the required message shows inline under the input.
            builder.AddComponentParameter(11, "Popup", false);
            builder.CloseComponent();
        }

        /// <summary>
        /// Date-only picker bound to a non-nullable DateTime. Format "d" shows the current
        /// culture's short date, and ShowTime false hides any time part.
        /// </summary>
        private void BuildDatePicker(RenderTreeBuilder builder, bool disabled,
            DateTime value, Action<DateTime> setValue, Expression<Func<DateTime>> valueExpression)
        {
            builder.OpenComponent<RadzenDatePicker<DateTime>>(0);
            builder.AddComponentParameter(1, "class", "w-100");
            builder.AddComponentParameter(2, "DateFormat", "d");
            builder.AddComponentParameter(3, "ShowTime", false);
            builder.AddComponentParameter(4, "Disabled", disabled);
            builder.AddComponentParameter(5, "Value", value);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, setValue));
            builder.AddComponentParameter(7, "ValueExpression", valueExpression);
            builder.CloseComponent();
        }
    }
}
