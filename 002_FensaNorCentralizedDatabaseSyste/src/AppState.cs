namespace FensaNor.CentralizedDatabaseSystem;

/// <summary>
/// State shared by the layout's parts, cascaded to NavMenu: whether the side menu shows its icons only.
/// </summary>
public class AppState
{
    public bool CollapseNavMenu { get; set; }
}
