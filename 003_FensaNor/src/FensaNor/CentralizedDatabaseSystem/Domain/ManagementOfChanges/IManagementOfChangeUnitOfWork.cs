/*
 * Unit of work that extends IUnitOfWork with a generic repository for ManagementOfChangeRecord
 * entities from the management-of-change OData service.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;

public interface IManagementOfChangeUnitOfWork : IUnitOfWork
{
    IGenericRepository<ManagementOfChangeRecord> ManagementOfChangeRecordRepository { get; }
}
