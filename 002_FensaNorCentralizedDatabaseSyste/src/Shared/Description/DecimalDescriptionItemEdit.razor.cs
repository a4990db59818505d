/*
 * Decimal value cell: it shows the number formatted and edits it with a numeric input that commits
 * through the base cell's StopEdit.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public class DecimalDescriptionItemEdit<TItem> : DescriptionItemEditCell<TItem, decimal?> where TItem : class, IEntity
{
    [Parameter] public decimal? Decimal { get; set; }
    [Parameter] public EventCallback<decimal?> DecimalChanged { get; set; }
    [Parameter] public EventCallback<decimal?> OnDecimalChanged { get; set; }

    protected override decimal? CurrentValue { get => Decimal; set => Decimal = value; }
    protected override EventCallback<decimal?> CurrentValueChanged => DecimalChanged;
    protected override EventCallback<decimal?> OnCurrentValueChanged => OnDecimalChanged;
    /// <summary>
    /// Grouped, with up to four decimals and trailing zeros dropped. In en-US, 1234.5 gives 1,234.5
    /// and 0.123456 gives 0.1235. Null gives null, which counts as empty for the required
    /// highlight.
    /// </summary>
    protected override string Text => Decimal?.ToString("#,##0.####");

    protected override void BuildEditor(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenNumeric<decimal?>>(0);
        builder.AddComponentParameter(1, "class", "w-100");
        builder.AddComponentParameter(2, "Value", Decimal);
        // Change fires on commit, so each change saves the item through StopEdit.
        builder.AddComponentParameter(3, "Change", EventCallback.Factory.Create<decimal?>(this, StopEdit));
        builder.CloseComponent();
    }
}
