namespace FensaNor.CentralizedDatabaseSystem.Domain.Filters;

/// <summary>
/// A date filter on screen: the range it holds now, and an event raised when the user changes it.
/// </summary>
public interface IDateFilterComponent
{
    DateTime? Start { get; }

    DateTime? End { get; }

    event OnDateRangeChangedHandler OnDateRangeChanged;
}
