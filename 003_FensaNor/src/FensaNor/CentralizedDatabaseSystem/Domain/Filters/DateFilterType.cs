/*
 * Date filter modes; SingleDate, the first member, is the enum's default value.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Filters;

public enum DateFilterType
{
    SingleDate,
    Range,
    Month,
    NinetyMonth,
    HorizontalMonth,
    LastXPeriod,
    Year
}
