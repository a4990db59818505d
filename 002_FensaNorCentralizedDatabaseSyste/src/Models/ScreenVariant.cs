/*
 * Size steps with explicit numeric values rising from Xxxs at 256 to Xxxxxxxl at 1280.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public enum ScreenVariant
{
    Xxxs = 256,
    Xxs = 288,
    Xs = 320,
    Sm = 384,
    Md = 448,
    Lg = 512,
    Xl = 576,
    Xxl = 672,
    Xxxl = 768,
    Xxxxl = 896,
    Xxxxxl = 1024,
    Xxxxxxl = 1152,
    Xxxxxxxl = 1280,
}
