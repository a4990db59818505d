/*
 * Edits or displays one daily major-equipment status inside the shared DailyDialog. It hands that
 * dialog the record, MenuAction, CustomColumns and a derived IsViewing flag, and supplies the
 * field rows as ChildContent. Each input is bound straight to a property of Item, so edits are
 * written into the same object the caller passed in. Name, Status and Remark carry required
 * validators; Date has none and can be changed only while the record's Id is not positive. When
 * MenuAction is View, every input is disabled.
 */
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using Microsoft.AspNetCore.Components;
using FensaNor.CentralizedDatabaseSystem.Models;
using System;
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Shared.MajorEquipment
{
    /// <summary>
    /// Implements IDailyDialog over the same record type the status grid shows, so code typed
    /// against that interface can host this component.
    /// </summary>
    public class MajorEquipmentStatusDialog : ComponentBase, FensaNor.CentralizedDatabaseSystem.Shared.Commons.IDailyDialog<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>
    {
        /// <summary>
        /// Must be non-null whenever the dialog renders, because the field bindings read its
        /// properties directly. Its Id also decides whether the date is editable.
        /// </summary>
        [Parameter]
        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus Item { get; set; }

        /// <summary>
        /// Kept as an int rather than the MenuAction enum. It is compared with the enum's View
        /// member through a cast and is also forwarded unchanged to DailyDialog.
        /// </summary>
        [Parameter]
        public int MenuAction { get; set; }

        /// <summary>
        /// Only forwarded to DailyDialog; this component renders none of the custom columns itself.
        /// </summary>
        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; }

        /// <summary>
        /// True only when MenuAction equals View cast to int. Any other value, including one
        /// outside the enum's range, leaves every input editable.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        /// <summary>
        /// Each of the four rows places a label in a four-wide column and the input, plus its
        /// validator if any, in an eight-wide column beside it.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDialog<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(0);
            __builder.AddComponentParameter(1, "Item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>(Item));
            __builder.AddComponentParameter(2, "CustomColumns", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn>>(CustomColumns));
            __builder.AddComponentParameter(3, "MenuAction", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(MenuAction));
            // DailyDialog receives both the raw MenuAction and the already evaluated IsViewing
            // flag, so the two must stay consistent with the View comparison above.
            __builder.AddComponentParameter(4, "IsViewing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(isViewing));
            __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "row py-2");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "col-4 align-items-center d-flex");
                // Plain caption; it has no link to the input, and the pairing with the text area
                // comes only from sharing the row.
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(10);
                __builder2.AddComponentParameter(11, "class", "dialogTextSize");
                __builder2.AddComponentParameter(12, "Text", "Name");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(13, "\n                ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "col-8");
                __builder2.OpenComponent<Radzen.Blazor.RadzenTextArea>(16);
                // The Name value "MajorEquipmentName" is the key the validator below refers to
                // through its Component parameter. Renaming one without the other detaches the
                // validation message from this input.
                __builder2.AddComponentParameter(17, "Name", "MajorEquipmentName");
                __builder2.AddComponentParameter(18, "class", "w-100");
                __builder2.AddComponentParameter(19, "Placeholder", "Enter name...");
                __builder2.AddComponentParameter(20, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(isViewing));
                __builder2.AddComponentParameter(21, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Item.MajorEquipmentName));
                // Writes the committed text straight into Item.MajorEquipmentName. This changes
                // the caller's object with no copy, so a cancelled dialog still leaves the edit in
                // place unless DailyDialog restores it.
                __builder2.AddComponentParameter(22, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => Item.MajorEquipmentName = __value, Item.MajorEquipmentName))));
                // ValueExpression lets the surrounding edit context identify the field as
                // Item.MajorEquipmentName, which validators need in order to attach their state to
                // the right field.
                __builder2.AddComponentParameter(23, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => Item.MajorEquipmentName));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(24, "\n                    ");
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(25);
                __builder2.AddComponentParameter(26, "Component", "MajorEquipmentName");
                __builder2.AddComponentParameter(27, "Text", "Name is required");
                // With Popup false, the message is shown inline next to the input rather than as a
                // floating popup.
                __builder2.AddComponentParameter(28, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(29, "\n            ");
                __builder2.OpenElement(30, "div");
                __builder2.AddAttribute(31, "class", "row py-2");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(34);
                __builder2.AddComponentParameter(35, "class", "dialogTextSize");
                __builder2.AddComponentParameter(36, "Text", "Status");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(37, "\n                ");
                __builder2.OpenElement(38, "div");
                __builder2.AddAttribute(39, "class", "col-8");
                __builder2.OpenComponent<Radzen.Blazor.RadzenDropDown<string>>(40);
                __builder2.AddComponentParameter(41, "Placeholder", "Status");
                __builder2.AddComponentParameter(42, "Name", "Status");
                __builder2.AddComponentParameter(43, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(isViewing));
                // Choices come from the static StatusFilter.Statuses sequence, so the drop-down
                // offers only those strings for Item.Status.
                __builder2.AddComponentParameter(44, "Data", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<string>>(FensaNor.CentralizedDatabaseSystem.Models.StatusFilter.Statuses));
                __builder2.AddComponentParameter(45, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Item.Status));
                // Same direct write-back as the name field, here into Item.Status.
                __builder2.AddComponentParameter(46, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => Item.Status = __value, Item.Status))));
                __builder2.AddComponentParameter(47, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => Item.Status));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(48, "\n                    ");
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(49);
                // Linked to the drop-down by its Name "Status"; leaving no status selected fails
                // this check.
                __builder2.AddComponentParameter(50, "Component", "Status");
                __builder2.AddComponentParameter(51, "Text", "Status is required");
                __builder2.AddComponentParameter(52, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(53, "\n            ");
                __builder2.OpenElement(54, "div");
                __builder2.AddAttribute(55, "class", "row py-2");
                __builder2.OpenElement(56, "div");
                __builder2.AddAttribute(57, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(58);
                __builder2.AddComponentParameter(59, "class", "dialogTextSize");
                __builder2.AddComponentParameter(60, "Text", "Remarks");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(61, "\n                ");
                __builder2.OpenElement(62, "div");
                __builder2.AddAttribute(63, "class", "col-8");
                __builder2.OpenComponent<Radzen.Blazor.RadzenTextArea>(64);
                __builder2.AddComponentParameter(65, "Name", "Remark");
                __builder2.AddComponentParameter(66, "class", "w-100");
                __builder2.AddComponentParameter(67, "Placeholder", "Enter remark...");
                __builder2.AddComponentParameter(68, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(isViewing));
                __builder2.AddComponentParameter(69, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Item.Remark));
                __builder2.AddComponentParameter(70, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<string>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<string>(this, __value => Item.Remark = __value, Item.Remark))));
                __builder2.AddComponentParameter(71, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => Item.Remark));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(72, "\n                    ");
                // Remark is required as well, so a record with an empty remark does not pass
                // validation.
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(73);
                __builder2.AddComponentParameter(74, "Component", "Remark");
                __builder2.AddComponentParameter(75, "Text", "Remark is required");
                __builder2.AddComponentParameter(76, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(77, "\n            ");
                __builder2.OpenElement(78, "div");
                __builder2.AddAttribute(79, "class", "row py-2");
                __builder2.OpenElement(80, "div");
                __builder2.AddAttribute(81, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(82);
                __builder2.AddComponentParameter(83, "class", "dialogTextSize");
                __builder2.AddComponentParameter(84, "Text", "Date");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(85, "\n                ");
                __builder2.OpenElement(86, "div");
                __builder2.AddAttribute(87, "class", "col-8");
                // The picker edits DateUI, a non-nullable DateTime, rather than the Date property
                // the grid sorts on. DateFormat "d" and ShowTime false limit it to the date part.
                __builder2.OpenComponent<Radzen.Blazor.RadzenDatePicker<DateTime>>(88);
                __builder2.AddComponentParameter(89, "class", "w-100");
                __builder2.AddComponentParameter(90, "DateFormat", "d");
                __builder2.AddComponentParameter(91, "ShowTime", false);
                // Disabled for any item with Id above zero, and in view mode. For example, Id 0
                // lets a new record choose its date, while Id 5 keeps the stored date fixed.
                __builder2.AddComponentParameter(92, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Item.Id > 0 || isViewing));
                __builder2.AddComponentParameter(93, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.DateTime>(Item.DateUI));
                // Writes the chosen date into Item.DateUI. Unlike the other three fields, no
                // required validator follows this picker.
                __builder2.AddComponentParameter(94, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.DateTime>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.DateTime>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.DateTime>(this, __value => Item.DateUI = __value, Item.DateUI))));
                __builder2.AddComponentParameter(95, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.DateTime>>>(() => Item.DateUI));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
