namespace FensaNor.CentralizedDatabaseSystem.Shared.Constants;

/// <summary>
/// The grid toolbar's actions as a dialog receives them in its MenuAction parameter.
/// </summary>
public enum MenuActionEnum
{
    Add = 1,
}
