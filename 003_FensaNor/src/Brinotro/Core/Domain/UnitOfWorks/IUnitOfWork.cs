namespace Brinotro.Core.Domain.UnitOfWorks;

/// <summary>
/// One OData service: every entity set of the service is reached through its repository.
/// </summary>
public interface IUnitOfWork
{
    IGenericRepository<T> Repository<T>() where T : class;
}
