/*
 * Unit of work that extends IUnitOfWork with a generic repository of PersonalMessage entities.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications;

public interface INotificationUnitOfWork : IUnitOfWork
{
    IGenericRepository<PersonalMessage> PersonalMessageRepository { get; }
}
