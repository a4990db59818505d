using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Constants;

/// <summary>
/// Settings the dialogs and charts share.
/// </summary>
public static class Constant
{
    /// <summary>
    /// A new object each time, so a caller may change its copy.
    /// </summary>
    public static Radzen.DialogOptions DialogOptions => new()
    {
        Style = "min-height:auto;max-width:100%; width:auto; min-width:60vw;",
        Resizable = true,
        Draggable = true
    };

    /// <summary>
    /// The context menu actions of the data grids, in menu order; the dialogs read 3 (View) as
    /// view-only.
    /// </summary>
    public enum MenuAction
    {
        Add,
        Edit,
        Delete,
        View,
        Refresh
    }
}
