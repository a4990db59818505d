namespace FensaNor.CentralizedDatabaseSystem.Models;

/// <summary>
/// The statuses an equipment entry can have, offered by the dialogs and the filter panels alike.
/// </summary>
public static class StatusFilter
{
    public static IEnumerable<string> Statuses = new string[]{
        "Running",
        "Standby",
        "Shutdown"
    };
}
