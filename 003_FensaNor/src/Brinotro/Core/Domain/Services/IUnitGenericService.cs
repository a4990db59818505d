using Brinotro.Core.Domain.UnitOfWorks;

namespace Brinotro.Core.Domain.Services;

/// <summary>
/// The generic service of T in the OData service of TUnitOfWork.
/// </summary>
public interface IUnitGenericService<T, TUnitOfWork> : IGenericService<T>
    where T : class
    where TUnitOfWork : IUnitOfWork
{
}
