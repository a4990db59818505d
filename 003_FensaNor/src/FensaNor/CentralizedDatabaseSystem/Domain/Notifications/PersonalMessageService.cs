/*
 * Marks a personal message as read by changing it in memory, then saving it through the generic
 * service.
 */
using Brinotro.Core.Domain.Services;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications
{
    public class PersonalMessageService : IPersonalMessageService
    {
        private readonly IGenericService<PersonalMessage> genericService;
        private readonly INotificationUnitOfWork notificationUnitOfWork;

        public PersonalMessageService(IUnitGenericService<PersonalMessage, INotificationUnitOfWork> genericService, INotificationUnitOfWork notificationUnitOfWork)
        {
            this.genericService = genericService;
            this.notificationUnitOfWork = notificationUnitOfWork;
        }

        /// <summary>
        /// Sets Read status and a UTC read time on the passed object before the update. The
        /// caller's instance shows these values even if saving fails.
        /// </summary>
        public Task MarkAsReadAsync(PersonalMessage personalMessage)
        {
            personalMessage.Status = PersonalMessageStatus.Read;
            personalMessage.ReadDateTime = DateTime.UtcNow;

            return genericService.UpdateAsync(personalMessage, personalMessage.Id);
        }
    }
}
