/*
 * Integer variant of DescriptionItemEditCell. The base's current value, change callbacks and
 * display text are mapped onto the Integer parameters, and the editor is a full-width
 * RadzenNumeric. Any value the editor reports on Change is passed to the base's StopEdit.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

/// <summary>
/// An integer value cell; an empty value shows DefaultStringValue.
/// </summary>
public class IntegerDescriptionItemEdit<TItem> : DescriptionItemEditCell<TItem, int?> where TItem : class, IEntity
{
    [Parameter] public int? Integer { get; set; }
    [Parameter] public EventCallback<int?> IntegerChanged { get; set; }
    [Parameter] public EventCallback<int?> OnIntegerChanged { get; set; }
    [Parameter] public string DefaultStringValue { get; set; }

    protected override int? CurrentValue { get => Integer; set => Integer = value; }
    protected override EventCallback<int?> CurrentValueChanged => IntegerChanged;
    protected override EventCallback<int?> OnCurrentValueChanged => OnIntegerChanged;
    /// <summary>
    /// Only null falls back to DefaultStringValue, so 0 shows as "0".
    /// </summary>
    protected override string Text => Integer?.ToString() ?? DefaultStringValue;

    protected override void BuildEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenNumeric<int?>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "Value", Integer);
        builder.AddComponentParameter(3, "Change", EventCallback.Factory.Create<int?>(this, StopEdit));
        builder.CloseComponent();
    }
}
