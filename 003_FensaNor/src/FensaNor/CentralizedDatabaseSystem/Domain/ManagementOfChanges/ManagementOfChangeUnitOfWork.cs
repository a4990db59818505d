/*
 * Gives typed access to the change records of the service reached through the client named below.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using Microsoft.OData.Extensions.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;

/// <summary>
/// The ManagementOfChange OData service.
/// </summary>
public class ManagementOfChangeUnitOfWork : ODataUnitOfWork, IManagementOfChangeUnitOfWork
{
    /// <summary>
    /// Passes the factory and the client name "ManagementOfChange" to the base class.
    /// </summary>
    public ManagementOfChangeUnitOfWork(IODataClientFactory clientFactory)
        : base(clientFactory, "ManagementOfChange")
    {
    }

    /// <summary>
    /// Each read calls Repository&lt;ManagementOfChangeRecord&gt;() on the base class.
    /// </summary>
    public IGenericRepository<ManagementOfChangeRecord> ManagementOfChangeRecordRepository => Repository<ManagementOfChangeRecord>();
}
