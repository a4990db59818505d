/*
 * Renders one label/value pair of a description table: a localized title cell, then a
 * StringDescriptionItemEdit that receives this item's settings. Value goes down as StringVal, and
 * edits come back two ways. StringValChanged updates Value here, while ValueChanged is forwarded
 * as OnStringValChanged so the outer owner hears of the change.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

#pragma warning disable CS8618

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public class StringDescriptionItem<TItem> : ComponentBase where TItem : class, IEntity
{
    [Parameter] public string Title { get; set; }
    [Parameter] public string Value { get; set; }
    [Parameter] public int? Span { get; set; }
    [Parameter] public bool IsEditable { get; set; } = true;
    [Parameter] public bool IsRequired { get; set; } = true;
    [Parameter] public bool IsDPOR { get; set; }
    [Inject] IStringLocalizer<Resource> stringLocalizer { get; set; }
    [Parameter] public TItem Item { get; set; }
    [Parameter] public long ItemId { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "td");
        builder.AddAttribute(1, "class", "ant-descriptions-item-label col-sm-12 col-md-2");
        builder.OpenElement(2, "a");
        // Title is used as a resource key, and IStringLocalizer returns the key itself when no
        // entry exists, so an untranslated title still shows.
        builder.AddContent(3, (string)stringLocalizer[Title]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(4, "\n");
        builder.OpenComponent<StringDescriptionItemEdit<TItem>>(5);
        builder.AddComponentParameter(6, "IsEditable", IsEditable);
        builder.AddComponentParameter(7, "Item", Item);
        builder.AddComponentParameter(8, "ItemId", ItemId);
        builder.AddComponentParameter(9, "OnStringValChanged", EventCallback.Factory.Create<string>(this, ValueChanged));
        builder.AddComponentParameter(10, "IsRequired", IsRequired);
        builder.AddComponentParameter(11, "IsDPOR", IsDPOR);
        builder.AddComponentParameter(12, "StringVal", Value);
        // Keeps Value in step with the editor, so a re-render of this component passes the edited
        // text back down rather than the earlier value.
        builder.AddComponentParameter(13, "StringValChanged", EventCallback.Factory.Create<string>(this, value => { Value = value; }));
        builder.CloseComponent();
    }
}
