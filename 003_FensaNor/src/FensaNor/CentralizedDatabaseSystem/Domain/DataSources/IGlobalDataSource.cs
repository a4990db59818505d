using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

/// <summary>
/// State the whole client shares: the top menu's global date filter and login display, the last
/// chosen filter date, the exceptions caught so far, the signed-in user, and the daily grids' change
/// signal. One for the whole client (a singleton), so MediatR handlers, which run in scopes of their
/// own, see the same.
/// </summary>
public interface IGlobalDataSource
{
    IDateFilterComponent GlobalDateFilter { get; set; }

    IComponent LoginDisplay { get; set; }

    DateTime? GlobalFilterDateTime { get; set; }

    ICollection<Exception> Exceptions { get; }

    /// <summary>
    /// The signed-in user's record in the user service; set when the user's permissions are read.
    /// </summary>
    UserODataService.Brinotro.Service.User.Domain.Users.User User { get; set; }

    event DailyDataGridDataChangedHandler DailyDataGridDataChanged;

    Task InvokeDailyDataGridDataChanged();
}

public class GlobalDataSource : IGlobalDataSource
{
    public IDateFilterComponent GlobalDateFilter { get; set; }

    public IComponent LoginDisplay { get; set; }

    public DateTime? GlobalFilterDateTime { get; set; }

    public ICollection<Exception> Exceptions { get; } = new List<Exception>();

    public UserODataService.Brinotro.Service.User.Domain.Users.User User { get; set; }

    public event DailyDataGridDataChangedHandler DailyDataGridDataChanged;

    public Task InvokeDailyDataGridDataChanged()
        => DailyDataGridDataChanged == null
            ? Task.CompletedTask
            : Task.WhenAll(DailyDataGridDataChanged.GetInvocationList().Cast<DailyDataGridDataChangedHandler>().Select(handler => handler()));
}
