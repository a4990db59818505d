using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

/// <summary>
/// A one-day date filter: the picked day runs from its midnight to its last millisecond. The
/// global one (in the top menu) starts on today and shares its day as the global filter date; the
/// others start on that date, or empty when asked. AutoRefresh raises the change once after the
/// first render, so listeners load at once.
/// </summary>
public class SingleDateRangeFilterComponent : ComponentBase, IDateFilterComponent
{
    [Inject] private IGlobalDataSource GlobalDataSource { get; set; } = default!;

    [Parameter] public bool IsGlobal { get; set; }

    [Parameter] public bool AutoRefresh { get; set; }

    [Parameter] public bool StartWithEmpty { get; set; }

    [Parameter] public bool AllowClear { get; set; }

    [Parameter] public string Class { get; set; }

    private readonly DateRange dateRange = new();

    public DateTime? Start => dateRange.Start;

    public DateTime? End => dateRange.End;

    public event OnDateRangeChangedHandler OnDateRangeChanged;

    protected override void OnInitialized()
    {
        if (!StartWithEmpty)
        {
            SetDate(IsGlobal ? DateTime.Today : GlobalDataSource.GlobalFilterDateTime ?? DateTime.Today);
        }
    }

    protected override Task OnAfterRenderAsync(bool firstRender)
        => firstRender && AutoRefresh ? RaiseChangedAsync() : Task.CompletedTask;

    private Task OnDateChangedAsync(DateTime? date)
    {
        SetDate(date);
        return RaiseChangedAsync();
    }

    private void SetDate(DateTime? date)
    {
        dateRange.Start = date?.Date;
        dateRange.End = date?.Date.AddDays(1).AddMilliseconds(-1);
        if (IsGlobal)
        {
            GlobalDataSource.GlobalFilterDateTime = dateRange.Start;
        }
    }

    private Task RaiseChangedAsync()
        => OnDateRangeChanged == null ? Task.CompletedTask : OnDateRangeChanged(dateRange);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DatePicker<DateTime?>>(0);
        builder.AddComponentParameter(1, "Class", Class);
        builder.AddComponentParameter(2, "AllowClear", AllowClear);
        builder.AddComponentParameter(3, "Value", dateRange.Start);
        builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, OnDateChangedAsync));
        builder.CloseComponent();
    }
}
