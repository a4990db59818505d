using Brinotro.Core.Domain.ErrorCodes;
using Brinotro.Core.Domain.Exceptions;

namespace Brinotro.Core.Infrastructure.OData.Models;

/// <summary>
/// A request to a Brinotro OData service that failed, with the problem details the service gave.
/// </summary>
public class BrinotroODataException : Exception
{
    public BrinotroProblemDetails BrinotroProblemDetails { get; set; }
}

/// <summary>
/// Problem details carrying the Brinotro error code of the failure.
/// </summary>
public class BrinotroProblemDetails : ProblemDetails
{
    public BrinotroErrorCode ErrorCode { get; set; }
}
