/*
 * Async callback that receives a DateRange and returns an awaitable Task.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Filters;

public delegate Task OnDateRangeChangedHandler(DateRange dateRange);
