/*
 * Holds a start/end date pair for a Blazor date-range filter, seeded from the shared global data
 * source. A range picked in the RangePicker or a preset span from SetDateAsync updates the pair,
 * then reports it through the OnChanged callback and the OnDateRangeChanged event.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public partial class DateRangeFilterComponent : IDateFilterComponent
{
    private DateRange dateRange = new DateRange();
    private RangePicker<DateTime?[]> rangePicker;

    [Inject] private FensaNor.CentralizedDatabaseSystem.Domain.DataSources.IGlobalDataSource GlobalDataSource { get; set; }

    [Parameter] public string Title { get; set; }

    [Parameter] public EventCallback<DateRange> OnChanged { get; set; }

    public DateTime? Start
    {
        get => dateRange.Start;  
    }
    public DateTime? End
    {
        get => dateRange.End;  
    }

    public event OnDateRangeChangedHandler OnDateRangeChanged; 

    public Task OnRangeSelectAsync(DateRangeChangedEventArgs args)
    {
        // Dates[0] is the start and Dates[1] the end; only the start is passed on to the global
        // data source.
        dateRange.Start = args.Dates[0];
        dateRange.End = args.Dates[1];
        GlobalDataSource.GlobalFilterDateTime = dateRange.Start;
        OnChanged.InvokeAsync(dateRange);

        return OnDateRangeChanged == null ? Task.CompletedTask : OnDateRangeChanged(dateRange); 
    }
    private Task SetDateAsync(int days)
    {
        // With days = -7 the span runs from seven days before the global filter start up to that
        // start.
        dateRange.End = GlobalDataSource.GlobalDateFilter.Start.Value;
        dateRange.Start = dateRange.End.Value.AddDays(days);
        rangePicker.Value = [dateRange.Start.Value, dateRange.End.Value];
        rangePicker.Close();


        OnChanged.InvokeAsync(dateRange);

        return OnDateRangeChanged == null ? Task.CompletedTask : OnDateRangeChanged(dateRange);
    }
    protected override Task OnInitializedAsync()
    {
        // Start keeps its time of day, while End is cut to midnight by .Date.
        dateRange.Start = GlobalDataSource.GlobalDateFilter.Start.Value.AddDays(-30) ;
        dateRange.End = GlobalDataSource.GlobalDateFilter.Start.Value.Date;
        return Task.CompletedTask;
    }
}
