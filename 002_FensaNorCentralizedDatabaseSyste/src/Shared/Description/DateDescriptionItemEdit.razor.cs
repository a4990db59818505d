/*
 * Date value cell: it shows the date as text and edits it with a date picker. The chosen date goes
 * through the base cell's StopEdit, which sets Date, raises DateChanged and then OnDateChanged,
 * and saves the item.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public class DateDescriptionItemEdit<TItem> : DescriptionItemEditCell<TItem, DateTime?> where TItem : class, IEntity
{
    [Parameter] public DateTime? Date { get; set; }
    [Parameter] public EventCallback<DateTime?> DateChanged { get; set; }
    [Parameter] public EventCallback<DateTime?> OnDateChanged { get; set; }
    [Parameter] public bool IsRequiredDateCheck { get; set; }

    /// <summary>
    /// Maps the base cell's value onto the Date parameter.
    /// </summary>
    protected override DateTime? CurrentValue { get => Date; set => Date = value; }
    protected override EventCallback<DateTime?> CurrentValueChanged => DateChanged;
    protected override EventCallback<DateTime?> OnCurrentValueChanged => OnDateChanged;
    protected override string Text => Date.ToDateString();

    protected override void BuildEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDatePicker<DateTime?>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "Value", Date);
        // Bound to Change, not ValueChanged, so each picked date is committed and saved at once.
        builder.AddComponentParameter(3, "Change", EventCallback.Factory.Create<DateTime?>(this, StopEdit));
        builder.CloseComponent();
    }
}
