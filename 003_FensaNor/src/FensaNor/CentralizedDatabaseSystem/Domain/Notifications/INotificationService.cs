/*
 * Email sending contract built on SendEmailRequest; the attachment variant takes an optional
 * FileParameter that defaults to null, and both methods take an optional cancellation token.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using System.Threading;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications;

public interface INotificationService
{
    Task SendEmailAsync(SendEmailRequest sendEmailRequest, CancellationToken cancellationToken = default);
    Task SendEmailWithAttachmentAsync(SendEmailRequest sendEmailRequest, FileParameter? fileParameter = null, CancellationToken cancellationToken = default);

}
