namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// The row menu's actions as a dialog receives them in its MenuAction parameter.
/// </summary>
public enum MenuActions
{
    View = 3,
}
