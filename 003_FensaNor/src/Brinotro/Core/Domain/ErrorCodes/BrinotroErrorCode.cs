namespace Brinotro.Core.Domain.ErrorCodes;

/// <summary>
/// Error codes of the Brinotro services; only the ones callers check are listed.
/// </summary>
public enum BrinotroErrorCode
{
    /// <summary>
    /// The entity was changed by someone else since it was read.
    /// </summary>
    Concurrency,
}
