/*
 * Shows a Blazor dialog for editing a role's name and closes it through Radzen's DialogService
 * with true when the form submits and false on Cancel. The markup is written by hand in
 * BuildRenderTree: a RadzenTemplateForm bound to Item holds a required text box for the name, then
 * Save and Cancel buttons. Save submits the form, and the form's Submit callback runs SubmitAsync,
 * so closing with true goes through form submission. Cancel calls DialogService directly and skips
 * the form. The text box writes into Item as the user types, and Item is the object the caller
 * passed in.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Users
{
    public class RoleDialog : ComponentBase
    {

        #region Parameters
        /// <summary>
        /// The role bound to the form. Name is assigned on this very object while the user types,
        /// so the caller's instance already holds the edited name whether the dialog closes with
        /// true or false.
        /// </summary>
        [Parameter]
        public Role Item { get; set; }
        #endregion

        #region Injects
        [Inject]
        private DialogService DialogService { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The submitted role is not read; the result reported to whoever opened the dialog is just
        /// true.
        /// </summary>
        protected async Task SubmitAsync(Role arg)
        {
            DialogService.Close(true);

            // Gives the async method an await so it compiles without the no-await warning; nothing
            // asynchronous happens here.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Reports false to the dialog's caller without submitting or validating the form.
        /// </summary>
        private void Cancel()
        {
            DialogService.Close(false);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so the renderer can diff frames between renders;
            // each must stay unique and constant per call site.
            builder.OpenComponent<RadzenTemplateForm<Role>>(0);
            builder.AddComponentParameter(1, "Data", Item);
            builder.AddComponentParameter(2, "Submit", EventCallback.Factory.Create<Role>(this, args => SubmitAsync(args)));
            // The form's EditContext is handed in as context but is not used; inputs bind to Item
            // directly.
            builder.AddAttribute(3, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenElement(4, "div");
                form.AddAttribute(5, "class", "row");
                form.OpenElement(6, "div");
                form.AddAttribute(7, "class", "col");

                // Role name
                form.OpenElement(8, "div");
                form.AddAttribute(9, "class", "row py-2");
                form.OpenElement(10, "div");
                form.AddAttribute(11, "class", "col-4 align-items-center d-flex");
                form.OpenComponent<RadzenLabel>(12);
                form.AddComponentParameter(13, "class", "dialogTextSize");
                form.AddComponentParameter(14, "Text", "Role Name");
                form.CloseComponent();
                form.CloseElement();
                form.OpenElement(16, "div");
                form.AddAttribute(17, "class", "col-8");
                form.OpenComponent<RadzenTextBox>(18);
                // This Name is how the validator further down finds its input: its Component
                // parameter "Name" must match this value.
                form.AddComponentParameter(19, "Name", "Name");
                form.AddComponentParameter(20, "class", "w-100");
                form.AddComponentParameter(21, "Placeholder", "Enter role name...");
                form.AddComponentParameter(22, "Value", Item.Name);
                form.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.Name = value));
                // ValueExpression tells the form which field this input edits, so validation
                // messages can be tied to Item.Name.
                form.AddComponentParameter(24, "ValueExpression", (Expression<Func<string>>)(() => Item.Name));
                form.CloseComponent();
                form.OpenComponent<RadzenRequiredValidator>(26);
                form.AddComponentParameter(27, "Component", "Name");
                form.AddComponentParameter(28, "Text", "Role name is required");
                form.AddComponentParameter(29, "Popup", false);
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();

                // Buttons
                form.OpenElement(31, "div");
                form.AddAttribute(32, "class", "row justify-content-center py-4");
                form.OpenElement(33, "div");
                form.AddAttribute(34, "class", "col-md-12 d-flex align-items-end justify-content-center");

                form.OpenComponent<AntDesign.Button>(35);
                // As a submit button inside the form, Save sets off validation, and a valid form
                // then invokes the Submit callback and SubmitAsync.
                form.AddComponentParameter(36, "HtmlType", "submit");
                form.AddComponentParameter(37, "Type", "primary");
                form.AddComponentParameter(38, "Size", "large");
                form.AddAttribute(39, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<AntDesign.Icon>(40);
                    button.AddComponentParameter(41, "Type", "save");
                    button.AddComponentParameter(42, "Theme", "outline");
                    button.AddComponentParameter(43, "Class", "anticon-big");
                    button.CloseComponent();
                    button.AddMarkupContent(45, "<span style=\"font-size: 18px; margin-left: 10px;\">Save</span>");
                }));
                form.CloseComponent();

                form.OpenComponent<AntDesign.Button>(47);
                form.AddComponentParameter(48, "Style", "display: inline-block; margin-left: 10px;");
                form.AddComponentParameter(49, "Size", "large");
                // Cancel is wired through OnClick to Cancel, which closes the dialog with false.
                form.AddComponentParameter(50, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
                form.AddAttribute(51, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<AntDesign.Icon>(52);
                    button.AddComponentParameter(53, "Type", "close-circle");
                    button.AddComponentParameter(54, "Theme", "outline");
                    button.AddComponentParameter(55, "Class", "anticon-big");
                    button.CloseComponent();
                    button.AddMarkupContent(57, "<span style=\"font-size: 18px; margin-left: 10px;\">Cancel</span>");
                }));
                form.CloseComponent();

                // Four closes unwind, in order, the centered button column, the button row, the
                // outer col div and the outer row div.
                form.CloseElement();
                form.CloseElement();
                form.CloseElement();
                form.CloseElement();
            }));
            builder.CloseComponent();
        }

        #endregion
    }
}
