/*
 * Enumerates chart kinds and two ways to transform series data: raw value or percentage.
 */
using System.Linq.Expressions;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Charts;

public enum ChartType
{
    LineChart,
    AreaChart,
    BarChart,
    ColumnChart,
    PieChart,
    DonutChart,
    SplineChart
}

public enum ChartSeriesTransform
{
    Value,
    Percentage
}
