using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// A month filter: the picked month runs from its first to its last day. It starts on the current
/// month and raises OnDateRangeChanged whenever another month is picked.
/// </summary>
public class HorizontalMonthFilterComponent : ComponentBase, IDateFilterComponent
{
    private readonly DateRange dateRange = new();

    public DateTime? Start => dateRange.Start;

    public DateTime? End => dateRange.End;

    public event OnDateRangeChangedHandler OnDateRangeChanged;

    private Task OnMonthChangedAsync() => OnDateRangeChanged?.Invoke(dateRange) ?? Task.CompletedTask;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MonthSelector>(0);
        builder.AddComponentParameter(1, "DateRange", dateRange);
        builder.AddComponentParameter(2, "AllowClear", false);
        builder.AddComponentParameter(3, "OnChanged", EventCallback.Factory.Create<DateTime?>(this, OnMonthChangedAsync));
        builder.CloseComponent();
    }
}
