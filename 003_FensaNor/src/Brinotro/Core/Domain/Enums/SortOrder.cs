namespace Brinotro.Core.Domain.Enums;

/// <summary>
/// The direction of one ordering of a TableRequest.
/// </summary>
public enum SortOrder
{
    Asc,
    Desc,
}
