/*
 * Wraps StringAreaDescriptionItemEdit for a text-area field, passing the entity, flags and current
 * text down and relaying edits back up. Unlike the integer variant, it renders no label cell of
 * its own.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    public class StringAreaDescriptionItem<TItem> : ComponentBase where TItem : class, IEntity
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Value { get; set; }
        [Parameter]
        public int? Span { get; set; }
        [Parameter]
        public bool IsDPOR { get; set; }
        [Parameter]
        public bool IsEditable { get; set; } = true;
        [Parameter]
        public bool IsRequired { get; set; } = true;

        [Inject]
        private IStringLocalizer<ResourceFiles.Resource> stringLocalizer { get; set; }

        [Parameter]
        public TItem Item { get; set; }

        [Parameter]
        public long ItemId { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The literal sequence numbers identify each frame for Blazor's diffing and must stay
            // stable across renders.
            builder.OpenComponent<StringAreaDescriptionItemEdit<TItem>>(0);
            builder.AddComponentParameter(1, "IsEditable", IsEditable);
            builder.AddComponentParameter(2, "Item", Item);
            builder.AddComponentParameter(3, "ItemId", ItemId);
            // Passes each text the child reports on to the parent's ValueChanged, with this
            // component as receiver.
            builder.AddComponentParameter(4, "OnStringValChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
            builder.AddComponentParameter(5, "IsRequired", IsRequired);
            builder.AddComponentParameter(6, "IsDPOR", IsDPOR);
            builder.AddComponentParameter(7, "StringVal", Value);
            // Updates the local Value when the child changes StringVal; this component then
            // re-renders and sends the new text back down, so the child and this wrapper stay in
            // agreement.
            builder.AddComponentParameter(8, "StringValChanged", EventCallback.Factory.Create<string>(this, value => Value = value));
            builder.CloseComponent();
        }
    }
}
