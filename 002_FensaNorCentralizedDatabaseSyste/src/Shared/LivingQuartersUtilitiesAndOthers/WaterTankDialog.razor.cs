/*
 * Renders the add, edit or view dialog for one daily water tank record by placing a shared
 * DailyDialog around a form of five rows: utility name, status, pH, remarks and date. Each input
 * is two-way bound to a property of Item, so edits write straight into the object the parent
 * passed in, and nothing is copied back later. The MenuAction parameter drives a single derived
 * flag, isViewing, which the dialog shell receives and which disables every input. The date gets
 * an extra lock once the record has a positive Id. Three of the fields carry required validators
 * that show inline text; pH has none.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LivingQuartersUtilitiesAndOthers
{
    /// <summary>
    /// Implements IDailyDialog over DailyWaterTank, so code written against that interface can set
    /// the same three parameters on this dialog as on other daily dialogs.
    /// </summary>
    public class WaterTankDialog : Microsoft.AspNetCore.Components.ComponentBase, FensaNor.CentralizedDatabaseSystem.Shared.Commons.IDailyDialog<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyWaterTank>
    {
        /// <summary>
        /// The record being shown or edited. It must be non-null before the first render, because
        /// the form reads Item.UtilityName, Item.Status and the other properties directly and would
        /// throw a NullReferenceException otherwise.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyWaterTank Item { get; set; }
        /// <summary>
        /// Raw integer form of Commons.MenuAction. Only the View value changes this component's
        /// behaviour; it is also forwarded unchanged to DailyDialog.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public int MenuAction { get; set; }
        /// <summary>
        /// Not used by this form's own fields; it is handed through to DailyDialog untouched.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public System.Collections.Generic.IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }
        /// <summary>
        /// True only when MenuAction equals the integer value of Commons.MenuAction.View. It is
        /// recomputed on every read, so a parent that changes MenuAction gets the new disabled
        /// state on the next render.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        /// <summary>
        /// Builds the whole dialog as one DailyDialog component with this form as its child
        /// content. The integer passed with each frame is a sequence number the renderer uses to
        /// match frames between renders, so each must stay unique and constant. New elements need
        /// fresh numbers rather than reused ones.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDialog<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyWaterTank>>(0);
            __builder.AddComponentParameter(1, "Item", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities.DailyWaterTank>(Item));
            __builder.AddComponentParameter(2, "CustomColumns", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn>>(CustomColumns));
            __builder.AddComponentParameter(3, "MenuAction", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(MenuAction));
            // The shell gets the already computed flag as well as the raw MenuAction, so it can
            // lock its own controls in the same cases that lock the fields below.
            __builder.AddComponentParameter(4, "IsViewing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(isViewing));
            // Everything in this fragment becomes the body of DailyDialog. The validators below
            // rely on whatever form or edit context the shell puts around this content.
            __builder.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Every row uses the same layout: a label in a 4-column cell and the input in an
                // 8-column cell of a 12-column Bootstrap grid.
                __builder2.OpenElement(6, "div");
                __builder2.AddAttribute(7, "class", "row py-2");
                __builder2.OpenElement(8, "div");
                __builder2.AddAttribute(9, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(10);
                __builder2.AddComponentParameter(11, "class", "dialogTextSize");
                __builder2.AddComponentParameter(12, "Text", "Utility Name");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(13, "\n                ");
                __builder2.OpenElement(14, "div");
                __builder2.AddAttribute(15, "class", "col-8");
                // The autocomplete's Name "UtilityName" is the key the RadzenRequiredValidator
                // further down refers to. Renaming one without the other detaches the validator
                // from the input.
                __builder2.OpenComponent<Radzen.Blazor.RadzenAutoComplete>(16);
                __builder2.AddComponentParameter(17, "Name", "UtilityName");
                __builder2.AddComponentParameter(18, "class", "w-100");
                __builder2.AddComponentParameter(19, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(isViewing));
                // Suggestions are matched without regard to case, so typing "pump" still matches
                // "Pump A".
                __builder2.AddComponentParameter(20, "FilterCaseSensitivity", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.FilterCaseSensitivity>(Radzen.FilterCaseSensitivity.CaseInsensitive));
                __builder2.AddComponentParameter(21, "Placeholder", "Enter utility name...");
                // Tells the autocomplete to read each suggestion's display text from a property
                // called Name.
                __builder2.AddComponentParameter(22, "TextProperty", "Name");
                __builder2.AddComponentParameter(23, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Item.UtilityName));
                // Writes the chosen or typed text straight into Item.UtilityName. The last
                // argument is the current value, which the callback helper uses to infer the value
                // type.
                __builder2.AddComponentParameter(24, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.UtilityName = __value, Item.UtilityName)));
                // Identifies Item.UtilityName as the bound field so validation messages and field
                // state are tied to that property.
                __builder2.AddComponentParameter(25, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => Item.UtilityName));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(26, "\n                    ");
                // Shows "Utility name is required" inline under the field when it is empty,
                // because Popup is false. It finds its input through the Component name
                // "UtilityName".
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(27);
                __builder2.AddComponentParameter(28, "Component", "UtilityName");
                __builder2.AddComponentParameter(29, "Text", "Utility name is required");
                __builder2.AddComponentParameter(30, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(31, "\n            ");
                __builder2.OpenElement(32, "div");
                __builder2.AddAttribute(33, "class", "row py-2");
                __builder2.OpenElement(34, "div");
                __builder2.AddAttribute(35, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(36);
                __builder2.AddComponentParameter(37, "class", "dialogTextSize");
                __builder2.AddComponentParameter(38, "Text", "Status");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(39, "\n                ");
                __builder2.OpenElement(40, "div");
                __builder2.AddAttribute(41, "class", "col-8");
                // Status is free text in a text area. Unlike the other inputs it has no w-100
                // class, so its width comes from the component's own default.
                __builder2.OpenComponent<Radzen.Blazor.RadzenTextArea>(42);
                __builder2.AddComponentParameter(43, "Name", "Status");
                __builder2.AddComponentParameter(44, "Placeholder", "Status");
                __builder2.AddComponentParameter(45, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(isViewing));
                __builder2.AddComponentParameter(46, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Item.Status));
                __builder2.AddComponentParameter(47, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Status = __value, Item.Status)));
                __builder2.AddComponentParameter(48, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => Item.Status));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(49, "\n                    ");
                // Blocks submission with an inline message when Status is empty. Its Component
                // name must match the text area's Name "Status".
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(50);
                __builder2.AddComponentParameter(51, "Component", "Status");
                __builder2.AddComponentParameter(52, "Text", "Status is required");
                __builder2.AddComponentParameter(53, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(54, "\n            ");
                __builder2.OpenElement(55, "div");
                __builder2.AddAttribute(56, "class", "row py-2");
                __builder2.OpenElement(57, "div");
                __builder2.AddAttribute(58, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(59);
                __builder2.AddComponentParameter(60, "class", "dialogTextSize");
                __builder2.AddComponentParameter(61, "Text", "pH");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(62, "\n                ");
                __builder2.OpenElement(63, "div");
                __builder2.AddAttribute(64, "class", "col-8");
                // The pH value is kept as a string, so any text is accepted. No validator follows
                // this field, so an empty or non-numeric pH still passes form validation.
                __builder2.OpenComponent<Radzen.Blazor.RadzenTextArea>(65);
                __builder2.AddComponentParameter(66, "Name", "PH");
                __builder2.AddComponentParameter(67, "class", "w-100");
                __builder2.AddComponentParameter(68, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(isViewing));
                __builder2.AddComponentParameter(69, "Placeholder", "Enter pH ...");
                __builder2.AddComponentParameter(70, "TextProperty", "PH");
                __builder2.AddComponentParameter(71, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Item.PH));
                __builder2.AddComponentParameter(72, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.PH = __value, Item.PH)));
                __builder2.AddComponentParameter(73, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => Item.PH));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(74, "\n            ");
                __builder2.OpenElement(75, "div");
                __builder2.AddAttribute(76, "class", "row py-2");
                __builder2.OpenElement(77, "div");
                __builder2.AddAttribute(78, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(79);
                __builder2.AddComponentParameter(80, "class", "dialogTextSize");
                __builder2.AddComponentParameter(81, "Text", "Remarks");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(82, "\n                ");
                __builder2.OpenElement(83, "div");
                __builder2.AddAttribute(84, "class", "col-8");
                __builder2.OpenComponent<Radzen.Blazor.RadzenTextArea>(85);
                // Remarks are bound to Item.Remark. The validator below refers to this field by
                // the name "Remark".
                __builder2.AddComponentParameter(86, "Name", "Remark");
                __builder2.AddComponentParameter(87, "class", "w-100");
                __builder2.AddComponentParameter(88, "Placeholder", "Enter remark...");
                __builder2.AddComponentParameter(89, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(isViewing));
                __builder2.AddComponentParameter(90, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Item.Remark));
                __builder2.AddComponentParameter(91, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.Remark = __value, Item.Remark)));
                __builder2.AddComponentParameter(92, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(() => Item.Remark));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(93, "\n                    ");
                // Makes remarks mandatory: an empty Remark shows "Remark is required" inline and
                // fails validation.
                __builder2.OpenComponent<Radzen.Blazor.RadzenRequiredValidator>(94);
                __builder2.AddComponentParameter(95, "Component", "Remark");
                __builder2.AddComponentParameter(96, "Text", "Remark is required");
                __builder2.AddComponentParameter(97, "Popup", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(98, "\n            ");
                __builder2.OpenElement(99, "div");
                __builder2.AddAttribute(100, "class", "row py-2");
                __builder2.OpenElement(101, "div");
                __builder2.AddAttribute(102, "class", "col-4 align-items-center d-flex");
                __builder2.OpenComponent<Radzen.Blazor.RadzenLabel>(103);
                __builder2.AddComponentParameter(104, "class", "dialogTextSize");
                __builder2.AddComponentParameter(105, "Text", "Date");
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(106, "\n                ");
                __builder2.OpenElement(107, "div");
                __builder2.AddAttribute(108, "class", "col-8");
                // Date-only picker over a non-nullable DateTime bound to Item.DateUI, so it always
                // holds some date and never an empty value.
                __builder2.OpenComponent<Radzen.Blazor.RadzenDatePicker<System.DateTime>>(109);
                __builder2.AddComponentParameter(110, "class", "w-100");
                // "d" is the .NET short-date pattern for the current culture, and ShowTime false
                // hides the time part. Any time of day in DateUI is therefore not shown.
                __builder2.AddComponentParameter(111, "DateFormat", "d");
                __builder2.AddComponentParameter(112, "ShowTime", false);
                // Once a record has a positive Id its date cannot be changed, and in view mode
                // nothing can. For example, a new record with Id 0 in add mode can have its date
                // picked, while a record with Id 15 stays locked even in edit mode.
                __builder2.AddComponentParameter(113, "Disabled", Item.Id > 0 || isViewing);
                __builder2.AddComponentParameter(114, "Value", Item.DateUI);
                // Assigns the picked date back to Item.DateUI; other fields of Item are left as
                // they are.
                __builder2.AddComponentParameter(115, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.DateTime>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Item.DateUI = __value, Item.DateUI)));
                __builder2.AddComponentParameter(116, "ValueExpression", (System.Linq.Expressions.Expression<System.Func<System.DateTime>>)(() => Item.DateUI));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            // Closes the DailyDialog frame opened at the start. Every Open call in this method is
            // paired with a matching Close, and removing one would unbalance the render tree.
            __builder.CloseComponent();
        }
    }
}
