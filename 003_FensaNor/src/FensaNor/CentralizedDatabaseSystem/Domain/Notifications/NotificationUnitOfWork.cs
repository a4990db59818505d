/*
 * Gives the personal messages of the OData client set up under "Notification" as a generic
 * repository, taken from the base unit of work's Repository method.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Extensions.Client;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications;

/// <summary>
/// The Notification OData service.
/// </summary>
public class NotificationUnitOfWork : ODataUnitOfWork, INotificationUnitOfWork
{
    public NotificationUnitOfWork(IODataClientFactory clientFactory)
        : base(clientFactory, "Notification")
    {
    }

    /// <summary>
    /// Each read of this property calls Repository&lt;PersonalMessage&gt;() again; whether the same
    /// instance comes back is up to the base class.
    /// </summary>
    public IGenericRepository<PersonalMessage> PersonalMessageRepository => Repository<PersonalMessage>();
}
