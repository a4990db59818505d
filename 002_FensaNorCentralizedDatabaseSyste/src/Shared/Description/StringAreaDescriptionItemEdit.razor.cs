/*
 * Edits a string in place: a clickable read-only block that turns into a 500px Radzen text area
 * bound to StringVal. When the text area changes, StopEdit reports the value through both
 * callbacks and then leaves edit mode. Any exception is sent to the notification service instead
 * of escaping the handler.
 */
using System.Linq.Expressions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public class StringAreaDescriptionItemEdit<TItem> : ItemEditBase<TItem> where TItem : class, IEntity
{
    [Parameter] public override bool IsEditable { get; set; }
    [Parameter] public string StringVal { get; set; }
    [Parameter] public EventCallback<string> StringValChanged { get; set; }
    [Parameter] public EventCallback<string> OnStringValChanged { get; set; }


    /// <summary>
    /// The callbacks run before StopEditAsync, so the parent already holds the new text when
    /// editing ends. If either callback throws, the component stays in edit mode.
    /// </summary>
    private async Task StopEdit()
    {
        try
        {
            await StringValChanged.InvokeAsync(StringVal);
            await OnStringValChanged.InvokeAsync(StringVal);
            await StopEditAsync();
        }
        catch (Exception exc)
        {
            BrinotroNotificationService.NotifyException(exc);
        }
    }

    /// <summary>
    /// Highlights only a required null value. IsRequired true with a null StringVal gives the
    /// yellow style, while an empty string or IsRequired false gives null, which adds nothing to
    /// the style.
    /// </summary>
    private string GetStyle()
    {
        return IsRequired == false || StringVal != null
            ? null
            : "background-color: #FFFF99;";
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The two branches use separate sequence numbers (0-6 and 7-13), so switching modes
        // replaces one subtree with the other.
        if (isEditing)
        {
            builder.OpenComponent<RadzenTextArea>(0);
            builder.AddComponentParameter(1, "class", "w-100");
            builder.AddComponentParameter(2, "Style", "height: 500px;");
            builder.AddComponentParameter(3, "Change", EventCallback.Factory.Create<string>(this, StopEdit));
            builder.AddComponentParameter(4, "Value", StringVal);
            // This only updates the local field; the parent learns of the text when Change fires
            // StopEdit.
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { StringVal = value; }));
            builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<string>>)(() => StringVal));
            builder.CloseComponent();
            return;
        }

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "style", "cursor:pointer; min-height: 30px; " + GetStyle());
        builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartEdit));
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "w-100");
        builder.AddAttribute(12, "Style", "height: 500px; border: none; white-space:pre-wrap;");
        builder.AddContent(13, StringVal);
        builder.CloseElement();
        builder.CloseElement();
    }
}
