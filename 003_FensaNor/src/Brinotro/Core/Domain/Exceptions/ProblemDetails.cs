namespace Brinotro.Core.Domain.Exceptions;

/// <summary>
/// The problem details (RFC 7807) that a Brinotro service answers a failed request with. Callers
/// only name the type so far; none of its fields is read.
/// </summary>
public class ProblemDetails
{
}
