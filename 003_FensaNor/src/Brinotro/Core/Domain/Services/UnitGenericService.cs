using Brinotro.Core.Domain.UnitOfWorks;

namespace Brinotro.Core.Domain.Services;

/// <summary>
/// The generic service of T over the repository of T in TUnitOfWork.
/// </summary>
public class UnitGenericService<T, TUnitOfWork> : GenericService<T>, IUnitGenericService<T, TUnitOfWork>
    where T : class
    where TUnitOfWork : IUnitOfWork
{
    public UnitGenericService(TUnitOfWork unitOfWork)
        : base(unitOfWork.Repository<T>())
    {
    }
}
