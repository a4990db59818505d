/*
 * Subscribes a Message handler and returns an IHubSubscription, which the caller starts, watches
 * through its events and disposes.
 */
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications;

public interface IPersonalMessageNotificationService
{
    IHubSubscription Subscribe(Func<Message, Task> handler, CancellationToken cancellationToken = default);
}
