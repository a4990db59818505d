/*
 * String variant of DescriptionItemEditCell. The current value, both change callbacks and the
 * display text all map to StringVal, and the editor is a full-width RadzenTextBox whose Change
 * event goes to the base's StopEdit. Unlike the integer cell, it overrides IsEditable as its own
 * parameter and shows the raw value with no default text.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public class StringDescriptionItemEdit<TItem> : DescriptionItemEditCell<TItem, string> where TItem : class, IEntity
{
    [Parameter] public override bool IsEditable { get; set; }
    [Parameter] public string StringVal { get; set; }
    [Parameter] public EventCallback<string> StringValChanged { get; set; }
    [Parameter] public EventCallback<string> OnStringValChanged { get; set; }

    protected override string CurrentValue { get => StringVal; set => StringVal = value; }
    protected override EventCallback<string> CurrentValueChanged => StringValChanged;
    protected override EventCallback<string> OnCurrentValueChanged => OnStringValChanged;
    protected override string Text => StringVal;

    protected override void BuildEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenTextBox>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "Value", StringVal);
        builder.AddComponentParameter(3, "Change", EventCallback.Factory.Create<string>(this, StopEdit));
        builder.CloseComponent();
    }
}
