/*
 * One data point: a category object, its date, and optional raw and scaled decimals.
 */
namespace FensaNor.CentralizedDatabaseSystem.Models;

public class SeriesItem
{
    public object? Category { get; set; }
    public DateTime CategoryInDate { get; set; }
    public decimal? ScaledValue { get; set; }

    public decimal? Value { get; set; }
}
