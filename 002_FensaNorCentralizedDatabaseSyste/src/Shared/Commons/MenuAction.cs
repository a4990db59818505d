namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// The actions of DailyDataGrid's menu; a dialog gets the action as its int MenuAction.
/// </summary>
public enum MenuAction
{
    Add,
    Edit,
    Delete,
    View,
    Refresh
}
