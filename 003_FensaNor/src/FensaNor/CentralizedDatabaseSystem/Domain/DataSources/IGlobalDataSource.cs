using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

/// <summary>
/// State the whole client shares: the top menu's global date filter and login display, the last
/// chosen filter date, the exceptions caught so far, and the daily grids' change signal.
/// </summary>
public interface IGlobalDataSource
{
    IDateFilterComponent GlobalDateFilter { get; set; }

    IComponent LoginDisplay { get; set; }

    DateTime? GlobalFilterDateTime { get; set; }

    ICollection<Exception> Exceptions { get; }

    event DailyDataGridDataChangedHandler DailyDataGridDataChanged;

    Task InvokeDailyDataGridDataChanged();
}

public class GlobalDataSource : IGlobalDataSource
{
    public IDateFilterComponent GlobalDateFilter { get; set; }

    public IComponent LoginDisplay { get; set; }

    public DateTime? GlobalFilterDateTime { get; set; }

    public ICollection<Exception> Exceptions { get; } = new List<Exception>();

    public event DailyDataGridDataChangedHandler DailyDataGridDataChanged;

    public Task InvokeDailyDataGridDataChanged()
        => DailyDataGridDataChanged == null
            ? Task.CompletedTask
            : Task.WhenAll(DailyDataGridDataChanged.GetInvocationList().Cast<DailyDataGridDataChangedHandler>().Select(handler => handler()));
}
