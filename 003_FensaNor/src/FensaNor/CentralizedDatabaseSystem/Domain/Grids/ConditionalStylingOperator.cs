/*
 * Operators for conditional grid styling rules; Equal is the enum's default value.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Grids;

#region Enumerations

public enum ConditionalStylingOperator
{
    Equal,
    NotEqual,
    Contains,
    NotContains,
    IsNull,
    IsNotNull
}

#endregion
