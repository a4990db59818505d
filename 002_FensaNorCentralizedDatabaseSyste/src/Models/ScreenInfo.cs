/*
 * Holds screen width, height, a mobile flag, and a size variant defaulting to Md.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public class ScreenInfo
{
    public int Width { get; set; }
    public int Height { get; set; }
    public ScreenVariant Variant { get; set; } = ScreenVariant.Md;
    public bool IsMobile { get; set; }
}
