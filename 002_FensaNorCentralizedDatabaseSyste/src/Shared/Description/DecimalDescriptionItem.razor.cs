/*
 * Renders a label cell with the localised title, then a DecimalDescriptionItemEdit cell bound to
 * Value, for one decimal field. The edit cell's two callbacks split the work: DecimalChanged
 * updates Value here, and OnDecimalChanged then forwards the new value to the parent's
 * ValueChanged.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    /// <summary>
    /// Renders a label cell followed by an inline decimal editor for one field of a daily or
    /// combined report item.
    /// </summary>
    public class DecimalDescriptionItem<TItem> : ComponentBase
        where TItem : class, IEntity
    {
        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public decimal? Value { get; set; }

        /// <summary>
        /// Passed on to the edit cell, whose base highlights an empty value when this is set; on by
        /// default.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; } = true;

        [Parameter]
        public bool IsDPOR { get; set; } = false;

        [Inject]
        private IStringLocalizer<ResourceFiles.Resource> stringLocalizer { get; set; }

        [Parameter]
        public TItem Item { get; set; }

        [Parameter]
        public long ItemId { get; set; }

        [Parameter]
        public EventCallback<decimal?> ValueChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "class", "ant-descriptions-item-label col-sm-12 col-md-2");
            builder.OpenElement(2, "a");
            // Title is a resource key, and the localiser returns its text for the current culture.
            builder.AddContent(3, stringLocalizer[Title].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(4, "\n");
            builder.OpenComponent<DecimalDescriptionItemEdit<TItem>>(5);
            builder.AddComponentParameter(6, "Item", Item);
            builder.AddComponentParameter(7, "ItemId", ItemId);
            // Wraps the parent's ValueChanged, so the parent is told only after DecimalChanged has
            // updated Value here.
            builder.AddComponentParameter(8, "OnDecimalChanged", EventCallback.Factory.Create<decimal?>(this, ValueChanged));
            builder.AddComponentParameter(9, "IsRequired", IsRequired);
            builder.AddComponentParameter(10, "IsDPOR", IsDPOR);
            builder.AddComponentParameter(11, "Decimal", Value);
            // Keeps Value current, so a re-render here does not push the old value back into the
            // edit cell.
            builder.AddComponentParameter(12, "DecimalChanged", EventCallback.Factory.Create<decimal?>(this, value => Value = value));
            builder.CloseComponent();
        }
    }
}
