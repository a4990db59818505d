using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

/// <summary>
/// The value cell of a description item: the value as text until clicked, then an editor whose
/// change first passes the value to the two-way binding and the owner, then saves the item.
/// A required value that is missing is highlighted.
/// </summary>
public abstract class DescriptionItemEditCell<TItem, TValue> : ItemEditBase<TItem> where TItem : class, IEntity
{
    protected abstract TValue CurrentValue { get; set; }

    protected abstract EventCallback<TValue> CurrentValueChanged { get; }

    protected abstract EventCallback<TValue> OnCurrentValueChanged { get; }

    /// <summary>The value as the cell shows it while not editing.</summary>
    protected abstract string Text { get; }

    /// <summary>Opens the editor component, writing its changes through <see cref="StopEdit"/>.</summary>
    protected abstract void BuildEditor(RenderTreeBuilder builder);

    protected async Task StopEdit(TValue value)
    {
        try
        {
            CurrentValue = value;
            await CurrentValueChanged.InvokeAsync(CurrentValue);
            await OnCurrentValueChanged.InvokeAsync(CurrentValue);
            await StopEditAsync();
        }
        catch (Exception exc)
        {
            BrinotroNotificationService.NotifyException(exc);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "td");
        builder.AddAttribute(1, "class", "ant-descriptions-item-content col-sm-12 col-md-2");
        builder.AddAttribute(2, "colspan", "1");
        if (isEditing)
        {
            BuildEditor(builder);
        }
        else
        {
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", GetCanEditClass());
            builder.AddAttribute(5, "style", "min-height: 30px;" + (IsRequired && string.IsNullOrEmpty(Text) ? " background-color: #FFFF99;" : null));
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartEdit));
            builder.AddContent(7, Text);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
