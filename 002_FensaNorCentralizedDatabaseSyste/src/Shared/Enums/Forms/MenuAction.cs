namespace FensaNor.CentralizedDatabaseSystem.Shared.Enums.Forms;

/// <summary>
/// The menu actions with which DailyDataGrid opens a daily dialog, as the dialogs compare them.
/// </summary>
public static class MenuAction
{
    public const int Viewing = 3;
}
