/*
 * Subscribes callers to personal message notifications through a hub client typed by its own
 * configuration class.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications
{
    public class PersonalMessageNotificationService : IPersonalMessageNotificationService
    {
        /// <summary>
        /// The single queue name that every subscription made here listens on.
        /// </summary>
        private const string PersonalMessagesQueue = "PersonalMessages";

        private readonly IHubClient<PersonalMessageNotificationServiceConfigurations> hubClient;

        public PersonalMessageNotificationService(IHubClient<PersonalMessageNotificationServiceConfigurations> hubClient)
        {
            this.hubClient = hubClient;
        }

        /// <summary>
        /// Returns the hub client's subscription object; each Message received on the queue is
        /// passed to the handler.
        /// </summary>
        public IHubSubscription Subscribe(Func<NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages.Message, Task> handler, CancellationToken cancellationToken = default) => hubClient.Subscribe<NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages.Message>(new string[] { PersonalMessagesQueue }, handler, cancellationToken);
    }
}
