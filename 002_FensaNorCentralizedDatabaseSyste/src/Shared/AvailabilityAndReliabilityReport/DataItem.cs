/*
 * Pairs a month label with a percentage value.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

public class DataItem
{
    public string Month { get; set; }
    public double Percentage { get; set; }
}
