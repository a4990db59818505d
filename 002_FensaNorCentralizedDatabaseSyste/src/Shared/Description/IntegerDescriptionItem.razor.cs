/*
 * Renders a localized label cell for an integer field, then an IntegerDescriptionItemEdit child
 * that does the editing. Value goes down to the child as its Integer parameter. Changes come back
 * through two callbacks: one updates the local copy, the other goes on to the parent's
 * ValueChanged.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    public class IntegerDescriptionItem<TItem> : ComponentBase 
        where TItem : class, IEntity
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public int? Value { get; set; }
        [Parameter]
        public int? Span { get; set; }
        [Parameter]
        public bool IsEditing { get; set; } = false;

        [Parameter]
        public bool IsRequired { get; set; } = true;

        [Parameter]
        public bool IsDPOR { get; set; } = false;

        [Parameter]
        public string DefaultStringValue { get; set; } = "";

        [Inject]
        private IStringLocalizer<ResourceFiles.Resource> stringLocalizer { get; set; }

        [Parameter]
        public TItem Item { get; set; }

        [Parameter]
        public long ItemId { get; set; }

        [Parameter]
        public EventCallback<int?> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals that Blazor uses to diff renders, so each
            // one must stay unique and unchanged for its position; a new call needs a new number
            // rather than a renumbering of the others.
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "class", "ant-descriptions-item-label col-sm-12 col-md-2");
            builder.OpenElement(2, "a");
            // Title is the resource key; when no resource matches, the localizer returns the key
            // itself as the text.
            builder.AddContent(3, stringLocalizer[Title].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(4, "\n");
            builder.OpenComponent<IntegerDescriptionItemEdit<TItem>>(5);
            builder.AddComponentParameter(6, "Item", Item);
            builder.AddComponentParameter(7, "ItemId", ItemId);
            // Wraps the parent's ValueChanged with this component as receiver, so the child's
            // report of a new integer reaches whoever owns the bound value.
            builder.AddComponentParameter(8, "OnIntegerChanged", EventCallback.Factory.Create<int?>(this, ValueChanged));
            builder.AddComponentParameter(9, "IsRequired", IsRequired);
            builder.AddComponentParameter(10, "DefaultStringValue", DefaultStringValue);
            builder.AddComponentParameter(11, "IsDPOR", IsDPOR);
            builder.AddComponentParameter(12, "Integer", Value);
            // Keeps the local Value in step with the child's edits; because the receiver is this
            // component, Blazor re-renders it afterwards and passes the new value back down as
            // Integer.
            builder.AddComponentParameter(13, "IntegerChanged", EventCallback.Factory.Create<int?>(this, value => Value = value));
            builder.CloseComponent();
        }
    }
}
