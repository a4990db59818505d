/*
 * Lists the mode values, enumerated alphabetically: Auto, then Manual.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public static class ModeFilter
{
    public static IEnumerable<string> Modes = new string[]{
        "Manual",
        "Auto"
    }.OrderBy(value => value);
}
