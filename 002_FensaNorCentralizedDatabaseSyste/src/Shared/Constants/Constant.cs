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
    /// The palette that chart datasets without their own colour take in turn.
    /// </summary>
    public static readonly string[] Colors =
    [
        "#1890ff", "#2fc25b", "#facc14", "#f04864", "#8543e0", "#13c2c2", "#fa8c16", "#a0d911", "#eb2f96", "#597ef7"
    ];
}
