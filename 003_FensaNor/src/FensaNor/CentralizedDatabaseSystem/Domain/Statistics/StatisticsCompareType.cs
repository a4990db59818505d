/*
 * Chooses whether statistics compare by absolute value or by percentage.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Statistics
{
    public enum StatisticsCompareType
    {
        Value,
        Percentage
    }
}
