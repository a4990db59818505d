/*
 * Edits a list of recipient email strings, with an inline add panel that looks up users through a
 * delegate supplied by the caller. Add and delete change the Recipients collection passed in, in
 * place. They then raise RecipientsChanged with that same collection, followed by OnChange. Three
 * private fields hold the add state. isAdding shows or hides the panel, newItemEmail is two-way
 * bound to the text box, and searchResults feeds the suggestion dropdown. The flow runs StartAdd,
 * then typing (oninput updates the text, keyup runs the search), then optionally SelectUser, then
 * ConfirmAdd or CancelAdd. IsReadOnly hides the add and delete buttons but still lists the
 * recipients.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Recipients
{
    public class RecipientList : ComponentBase
    {
        [Parameter]
        public string Title { get; set; } = "Recipients";

        [Parameter]
        public EventCallback<ICollection<string>> RecipientsChanged { get; set; }

        /// <summary>
        /// Add and Remove are called on this instance, so a caller must pass a writable collection;
        /// a fixed-size one such as an array would throw NotSupportedException.
        /// </summary>
        [Parameter]
        public ICollection<string> Recipients { get; set; } = new List<string>();

        [Parameter]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Optional. When null, typing never produces suggestions and the user can still type a
        /// full email by hand.
        /// </summary>
        [Parameter]
        public Func<string, Task<IEnumerable<RecipientUserDto>>> SearchUsers { get; set; }

        [Parameter]
        public EventCallback OnChange { get; set; }

        /// <summary>
        /// While true the add panel is rendered, the header add button is disabled, and the
        /// empty-state message is suppressed.
        /// </summary>
        private bool isAdding = false;
        private string newItemEmail = "";
        /// <summary>
        /// Null means no dropdown. An empty sequence also shows none, because the panel checks
        /// Any() before rendering the list.
        /// </summary>
        private IEnumerable<RecipientUserDto> searchResults;

        /// <summary>
        /// Resets the text and suggestions so a new add session never shows leftovers from a
        /// previous one.
        /// </summary>
        private void StartAdd()
        {
            isAdding = true;
            newItemEmail = "";
            searchResults = null;
        }

        private void CancelAdd()
        {
            isAdding = false;
            newItemEmail = "";
            searchResults = null;
        }

        /// <summary>
        /// Runs on keyup, after the oninput binder has already copied the typed text into
        /// newItemEmail, so the search sees the current value. Blank or whitespace input clears the
        /// suggestions instead of searching. When SearchUsers is null, the existing results are
        /// left as they are.
        /// </summary>
        private async Task OnSearchInput()
        {
            if (string.IsNullOrWhiteSpace(newItemEmail))
            {
                searchResults = null;
                return;
            }

            if (SearchUsers != null)
            {
                searchResults = await SearchUsers(newItemEmail);
            }
        }

        /// <summary>
        /// Only fills the text box with the chosen email and closes the dropdown; nothing is added
        /// until ConfirmAdd runs.
        /// </summary>
        private void SelectUser(RecipientUserDto user)
        {
            newItemEmail = user.Email;
            searchResults = null;
        }

        private async Task ConfirmAdd()
        {
            if (!string.IsNullOrWhiteSpace(newItemEmail))
            {
                if (!Recipients.Contains(newItemEmail))
                {
                    Recipients.Add(newItemEmail);
                    await RecipientsChanged.InvokeAsync(Recipients);
                    await OnChange.InvokeAsync();
                }
                
                isAdding = false;
                newItemEmail = "";
            }
        }

        /// <summary>
        /// The events fire only when the email was present. Remove drops only the first matching
        /// entry.
        /// </summary>
        private async Task DeleteRecipient(string email)
        {
            if (Recipients.Contains(email))
            {
                Recipients.Remove(email);
                await RecipientsChanged.InvokeAsync(Recipients);
                await OnChange.InvokeAsync();
            }
        }

        /// <summary>
        /// Sequence numbers rise through the tree: 0–26 here, 27–77 in RenderAddPanel, 78–79 here,
        /// 80–100 in RenderRecipient, then 101. This keeps the diff stable when the optional parts
        /// come and go.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "flex-1 flex flex-col h-[calc(100vh-var(--top-header-height))] overflow-hidden bg-base-300");

            builder.OpenElement(2, "header");
            builder.AddAttribute(3, "class", "bg-base-100 border-b border-base-300");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "flex gap-3 pt-4 pr-5 pb-4 pl-5 gap-x-3 gap-y-3 items-center justify-between");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "sm:text-lg text-md font-semibold text-base-content tracking-tight");
            builder.OpenElement(10, "span");
            builder.AddContent(11, Title);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(13, "<p class=\"mt-1 text-sm text-base-content/60\">Add people to the recipient list and remove them at any time.</p>");
            builder.CloseElement();

            if (!IsReadOnly)
            {
                builder.OpenElement(14, "button");
                builder.AddAttribute(15, "class", "btn btn-circle btn-primary btn-sm");
                builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartAdd));
                builder.AddAttribute(17, "disabled", isAdding);
                builder.AddAttribute(18, "title", "Add Recipient");
                builder.AddMarkupContent(19, "<i class=\"fas fa-plus\"></i>");
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(21, "section");
            builder.AddAttribute(22, "class", "flex flex-1 overflow-hidden");
            builder.OpenElement(23, "main");
            builder.AddAttribute(24, "class", "flex-1 overflow-x-hidden overflow-y-auto bg-base-200");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "bg-base-100");

            if (isAdding)
            {
                RenderAddPanel(builder);
            }

            builder.OpenElement(78, "div");
            builder.AddAttribute(79, "class", "divide-y divide-base-300");

            foreach (var email in Recipients)
            {
                RenderRecipient(builder, email);
            }

            // The empty-state message is shown only when there are no recipients and the add panel
            // is closed.
            if (!Recipients.Any() && !isAdding)
            {
                builder.AddMarkupContent(101, "<div class=\"flex flex-col items-center justify-center py-16 text-base-content/40\"><div class=\"w-16 h-16 bg-base-200 rounded-full flex items-center justify-center mb-4 border border-base-300\"><i class=\"fas fa-inbox text-2xl opacity-50\"></i></div>\n                            <span class=\"font-medium text-base-content/60\">No recipients added yet</span>\n                            <span class=\"text-sm text-base-content/40 mt-1\">Click the button above to add one</span></div>");
            }

            // Closes the list div, the bg-base-100 div, main, the inner section and the outer
            // section, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Writes into the caller's open bg-base-100 div and closes everything it opens, so
        /// BuildRenderTree's element nesting stays balanced.
        /// </summary>
        private void RenderAddPanel(RenderTreeBuilder builder)
        {
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "p-4 bg-base-200/50 border-b border-base-300");
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "class", "flex items-center gap-3 bg-base-100 p-3 rounded-lg border border-base-300 shadow-sm");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "flex-1 relative");

            builder.OpenElement(33, "input");
            builder.AddAttribute(34, "type", "text");
            builder.AddAttribute(35, "placeholder", "Search name or email...");
            builder.AddAttribute(36, "class", "input input-bordered input-sm w-full");
            builder.AddAttribute(37, "autocomplete", "off");
            builder.AddAttribute(38, "onkeyup", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnSearchInput));
            builder.AddAttribute(39, "auto-focus");
            // The value attribute, the oninput binder and SetUpdatesAttributeName together form a
            // manual two-way binding on newItemEmail, updated on each keystroke.
            builder.AddAttribute(40, "value", BindConverter.FormatValue(newItemEmail));
            builder.AddAttribute(41, "oninput", EventCallback.Factory.CreateBinder(this, value => newItemEmail = value, newItemEmail));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();

            if (searchResults != null && searchResults.Any())
            {
                builder.OpenElement(42, "ul");
                builder.AddAttribute(43, "class", "menu bg-base-100 w-full shadow-xl rounded-box absolute top-full left-0 z-50 mt-2 max-h-60 overflow-y-auto border border-base-300");

                // Every suggestion reuses sequence numbers 44–62 without keys. Each lambda
                // captures its own loop variable, so clicking a row selects that row's user.
                foreach (var user in searchResults)
                {
                    builder.OpenElement(44, "li");
                    builder.OpenElement(45, "a");
                    builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectUser(user)));
                    builder.AddAttribute(47, "class", "py-3 gap-4");

                    builder.OpenElement(48, "div");
                    builder.AddAttribute(49, "class", "inline-flex items-center justify-center h-9 w-9 rounded-full border bg-base-200 border-base-300");
                    builder.OpenElement(50, "span");
                    builder.AddAttribute(51, "class", "text-xs tracking-tight text-base-content");
                    // Shows the first two characters of the name in upper case, or fewer if the
                    // name is shorter. "ana" becomes "AN" and "a" becomes "A".
                    builder.AddContent(52, user.Name.Substring(0, Math.Min(2, user.Name.Length)).ToUpper());
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(54, "div");
                    builder.AddAttribute(55, "class", "flex flex-col gap-0.5");
                    builder.OpenElement(56, "span");
                    builder.AddAttribute(57, "class", "text-sm text-base-content");
                    builder.AddContent(58, user.Name);
                    builder.CloseElement();
                    builder.OpenElement(60, "span");
                    builder.AddAttribute(61, "class", "text-xs text-base-content/60");
                    builder.AddContent(62, user.Email);
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(64, "div");
            builder.AddAttribute(65, "class", "flex gap-2");

            builder.OpenElement(66, "button");
            builder.AddAttribute(67, "class", "btn btn-sm btn-primary");
            builder.AddAttribute(68, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmAdd));
            // Disabled while the text is blank, matching the guard in ConfirmAdd.
            builder.AddAttribute(69, "disabled", string.IsNullOrWhiteSpace(newItemEmail));
            builder.AddAttribute(70, "title", "Save");
            builder.AddContent(71, "Add");
            builder.CloseElement();

            builder.OpenElement(73, "button");
            builder.AddAttribute(74, "class", "btn btn-sm btn-ghost");
            builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelAdd));
            builder.AddAttribute(76, "title", "Cancel");
            builder.AddContent(77, "Cancel");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void RenderRecipient(RenderTreeBuilder builder, string email)
        {
            builder.OpenElement(80, "div");
            builder.AddAttribute(81, "class", "flex gap-3 border-base-300 pt-4 pr-5 pb-4 pl-5 gap-x-3 gap-y-3 items-center justify-between hover:bg-base-200/50 transition-colors");

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "flex items-center gap-3 overflow-hidden flex-1");
            builder.OpenElement(84, "div");
            builder.AddAttribute(85, "class", "inline-flex items-center justify-center h-9 w-9 rounded-full border bg-base-200 border-base-300 flex-shrink-0");
            builder.OpenElement(86, "span");
            builder.AddAttribute(87, "class", "text-xs font-semibold tracking-tight text-base-content");
            builder.AddContent(88, GetInitials(email));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "flex flex-col min-w-0");
            builder.OpenElement(92, "span");
            builder.AddAttribute(93, "class", "font-medium text-base-content truncate");
            builder.AddAttribute(94, "title", email);
            builder.AddContent(95, email);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // In read-only mode rows have no delete button, so DeleteRecipient cannot be reached
            // from the UI.
            if (!IsReadOnly)
            {
                builder.OpenElement(96, "button");
                builder.AddAttribute(97, "class", "btn btn-ghost btn-sm text-error hover:bg-error/10 flex-shrink-0");
                builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteRecipient(email)));
                builder.AddAttribute(99, "title", "Remove recipient");
                builder.AddMarkupContent(100, "<i class=\"fas fa-trash-alt\"></i>");
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        private static string GetInitials(string email)
        {
            var parts = email.Split('@');
            return parts.Length > 0 && parts[0].Length >= 2
                ? parts[0].Substring(0, 2).ToUpper()
                : email.Substring(0, Math.Min(2, email.Length)).ToUpper();
        }
    }

    /// <summary>
    /// A search result from SearchUsers. Name is used for the avatar and label, and Email becomes
    /// the recipient string when the result is selected.
    /// </summary>
    public class RecipientUserDto
    {
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
