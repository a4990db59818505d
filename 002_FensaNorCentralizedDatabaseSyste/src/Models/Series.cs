/*
 * A titled sequence of series items; title and items may be null.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public class Series
{
    public string? Title { get; set; }
    public IEnumerable<SeriesItem>? SeriesItems { get; set; }
}
