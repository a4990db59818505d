/*
 * Renders a notifications header whose badge shows the item count of an embedded
 * PersonalMessageList, and lets callers reload that list through this view. The child is captured
 * by reference during rendering, and each reload it reports re-renders this view so the badge
 * reads its new count.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FensaNor.CentralizedDatabaseSystem.Shared.Notifications;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Notifications
{
    public class PersonalMessageListView : ComponentBase
    {
        /// <summary>
        /// Assigned by the reference capture when the child is rendered, so it is null until this
        /// view has rendered once.
        /// </summary>
        PersonalMessageList allPersonalMessageList;

        /// <summary>
        /// Forwards to the captured child; calling before the first render dereferences a null
        /// field.
        /// </summary>
        public Task ReloadAsync()
        {
            return allPersonalMessageList.ReloadAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mx-auto max-w-3xl");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "mb-6 flex items-center justify-between");
            builder.AddMarkupContent(4, "<span class=\"text-xl font-medium\">Notifications</span>\n        ");
            builder.OpenElement(5, "span");
            builder.AddAttribute(6, "class", "badge badge-primary");
            // The null-conditional yields null on the first render, before the child reference
            // exists, so the badge starts without a number.
            object count = allPersonalMessageList?.Count;
            builder.AddContent(7, count);
            builder.CloseElement();
            builder.CloseElement();

            builder.AddMarkupContent(8, "\n    ");
            builder.OpenComponent<PersonalMessageList>(9);
            // Each load of the list, its first one and those a pushed message starts, renders
            // this view anew, so the badge shows the current count.
            builder.AddComponentParameter(10, "Reloaded", EventCallback.Factory.Create(this, StateHasChanged));
            builder.AddComponentReferenceCapture(11, reference => allPersonalMessageList = (PersonalMessageList)reference);
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
