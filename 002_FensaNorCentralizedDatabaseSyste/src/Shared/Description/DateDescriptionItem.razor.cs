/*
 * Renders one date entry of a description row: a label cell with the localized Title, then a
 * DateDescriptionItemEdit component for the same entity and id. The parent's ValueChanged callback
 * goes to the editor as OnDateChanged. The editor's DateChanged only updates this component's own
 * Value, which the next render passes back down as Date.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    public class DateDescriptionItem<TItem> : ComponentBase where TItem : class, IEntity
    {
        [Parameter]
        public bool IsEditing { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public DateTime? Value { get; set; }
        [Parameter]
        public int? Span { get; set; }
        [Inject]
        private IStringLocalizer<Resource> stringLocalizer { get; set; }
        [Parameter]
        public TItem Item { get; set; }
        [Parameter]
        public long ItemId { get; set; }
        [Parameter]
        public EventCallback<DateTime?> ValueChanged { get; set; }
        /// <summary>
        /// Defaults to true, so the editor gets the date as required unless the parent opts out;
        /// IsDPOR and IsRequiredDateCheck default to false.
        /// </summary>
        [Parameter]
        public bool IsRequired { get; set; } = true;
        [Parameter]
        public bool IsDPOR { get; set; } = false;
        [Parameter]
        public bool IsRequiredDateCheck { get; set; } = false;

        private readonly DescriptionsItem DescriptionsItem;

        protected override Task OnInitializedAsync()
        {
            return base.OnInitializedAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "class", "ant-descriptions-item-label col-sm-12 col-md-2");
            builder.OpenElement(2, "a");
            // Title is a resource key, not display text; the label shows what the localizer
            // returns for that key.
            builder.AddContent(3, stringLocalizer[Title].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<DateDescriptionItemEdit<TItem>>(5);
            builder.AddComponentParameter(6, "Item", Item);
            builder.AddComponentParameter(7, "ItemId", ItemId);
            // Wraps the parent's ValueChanged, so a date reported by the editor reaches whoever
            // bound Value.
            builder.AddComponentParameter(8, "OnDateChanged", EventCallback.Factory.Create(this, ValueChanged));
            builder.AddComponentParameter(9, "IsRequired", IsRequired);
            builder.AddComponentParameter(10, "IsRequiredDateCheck", IsRequiredDateCheck);
            builder.AddComponentParameter(11, "IsDPOR", IsDPOR);
            builder.AddComponentParameter(12, "Date", Value);
            // Because the callback is created with this component as receiver, invoking it
            // re-renders this component and sends the new Value back as Date.
            builder.AddComponentParameter(13, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => Value = value));
            builder.CloseComponent();
        }
    }
}
