/*
 * Contract for asynchronously marking a given PersonalMessage as read.
 */
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications;

public interface IPersonalMessageService
{
    Task MarkAsReadAsync(PersonalMessage personalMessage);
}
