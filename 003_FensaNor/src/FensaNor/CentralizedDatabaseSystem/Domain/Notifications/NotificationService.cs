/*
 * Sends email through the notification API client. A plain send posts the request whole, while the
 * attachment variant spreads the request's fields into separate arguments next to an optional
 * file.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications
{
    public class NotificationService : INotificationService
    {
        private readonly INotificationAPIClient notificationAPIClient;

        public NotificationService(INotificationAPIClient notificationAPIClient)
        {
            this.notificationAPIClient = notificationAPIClient;
        }

        public Task SendEmailAsync(SendEmailRequest sendEmailRequest, CancellationToken cancellationToken = default) => notificationAPIClient.Email_PostAsync(sendEmailRequest, cancellationToken);

        /// <summary>
        /// The fileParameter defaults to null and is passed to the client unchanged.
        /// </summary>
        public Task SendEmailWithAttachmentAsync(SendEmailRequest sendEmailRequest, FileParameter fileParameter = null, CancellationToken cancellationToken = default) => notificationAPIClient.Email_SendEmailWithAttachmentAsync(sendEmailRequest.RequestParameterKeyValuePair, sendEmailRequest.EmailTemplate, sendEmailRequest.Sender, sendEmailRequest.Subject, sendEmailRequest.Receipient, sendEmailRequest.RequestParameterDictionary, fileParameter, cancellationToken);
    }
}
