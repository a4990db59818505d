/*
 * Parameterless asynchronous callback type whose returned Task lets the raiser await every
 * subscriber.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

public delegate Task DailyDataGridDataChangedHandler();
