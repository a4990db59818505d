/*
 * Aggregation kinds a data source can use; None is the enum's default value.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

public enum ExecutionType
{
    None,
    Average,
    Count,
    Distinct,
    Sum,
    Min,
    Max
}
