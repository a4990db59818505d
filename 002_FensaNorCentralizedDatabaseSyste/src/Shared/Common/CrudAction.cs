namespace FensaNor.CentralizedDatabaseSystem.Shared.Common;

/// <summary>
/// The menu actions of the grids' context menus, by the values their menu items carry.
/// </summary>
public enum CrudAction
{
    Add = 0,
    Edit = 1,
    Delete = 2,
    View = 3
}
