/*
 * Contract for a result that carries its errors as a read-only collection.
 */
using System.Collections.Generic;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Results
{
    public interface IResultError
    {
        IReadOnlyCollection<Error> Errors { get; }
    }
}
