/*
 * Emails an approved combined daily report to its recipients as an attachment. Handle calls
 * SendCombinedDailyReportAsync, which downloads the report file, looks up the CDRReport recipient
 * list and keeps only active users whose email is on that list. It then passes them to
 * SendEmailAsync, which sends one email per user through the notification service, each with its
 * own copy of the stream. Failed preconditions surface as InvalidOperationException rather than as
 * an error result.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Recipients;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using MediatR;
using Microsoft.Extensions.Options;
using System.IO;
using System.Text.Json;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports.Handlers
{
    public class SendCombinedDailyReportEmailCommandHandler : IRequestHandler<SendCombinedDailyReportEmailCommand, Result>
    {
        private readonly IUnitGenericService<Recipient, ICentralizedDatabaseSystemUnitOfWork> recipientService;
        private readonly IReportService reportService;
        private readonly INotificationService notificationService;
        private readonly IOptions<EmailConfigurations> emailConfigurations;
        private readonly IUnitGenericService<UserODataService.Brinotro.Service.User.Domain.Users.User, IUserUnitOfWork> userService;

        public SendCombinedDailyReportEmailCommandHandler(
            IUnitGenericService<Recipient, ICentralizedDatabaseSystemUnitOfWork> recipientService,
            IReportService reportService,
            INotificationService notificationService,
            IOptions<EmailConfigurations> emailConfigurations,
            IUnitGenericService<UserODataService.Brinotro.Service.User.Domain.Users.User, IUserUnitOfWork> userService)
        {
            this.recipientService = recipientService;
            this.reportService = reportService;
            this.notificationService = notificationService;
            this.emailConfigurations = emailConfigurations;
            this.userService = userService;
        }

        /// <summary>
        /// Maps a false send result to an error result; exceptions thrown while sending are not
        /// caught here and propagate to the caller.
        /// </summary>
        public async Task<Result> Handle(SendCombinedDailyReportEmailCommand request, CancellationToken cancellationToken)
        {
            var isSuccess = await SendCombinedDailyReportAsync(request.CombinedDailyReport);

            if (!isSuccess)
            {
                return new ResultError("Failed to send email.");
            }

            return new ResultSuccess();
        }

        public async Task<bool> SendCombinedDailyReportAsync(CombinedDailyReport data)
        {
            // Only approved reports are sent, and the approval is assumed to have a LastApproval
            // with a report reference id; the null-forgiving operators only silence warnings, so a
            // null LastApproval throws a NullReferenceException.
            if (data.Status != CombinedDailyReportStatus.Approved)
            {
                throw new InvalidOperationException("Report not yet approved.");
            }

            var streamResult = await reportService.DownloadReportAsync(
                data.LastApproval!.ReportReferenceId!, 1);
            var recipient = await recipientService.Get()
                .Where(x => x.RecipientType == RecipientType.CDRReport)
                .FirstOrDefaultAsync();

            // Throws when there is no CDRReport recipient record or its email list is empty.
            if (recipient == null || recipient?.RecipientEmails.Count <= 0)
            {
                throw new InvalidOperationException("No recipients found.");
            }

            var managers = recipient.RecipientEmails.ToArray();

            // Listed emails with no matching active user are dropped without notice; for example,
            // three listed emails, one belonging to an inactive user, give two recipients.
            var recipients = await userService.Get()
                .Where(x => managers.Contains(x.Email))
                .Where(x=>x.Status == UserODataService.Brinotro.Service.User.Domain.Users.UserStatus.Active)
                .ToCollectionAsync();

            await SendEmailAsync(data, recipients, streamResult);

            return true;
        }

        private async Task SendEmailAsync(CombinedDailyReport data, ICollection<UserODataService.Brinotro.Service.User.Domain.Users.User> recipients, Stream stream)
        {
            foreach (var recipient in recipients.Where(x => x != null))
            {
                // Rewinding before each copy lets every recipient get the whole report; this
                // requires the source stream to be seekable.
                stream.Position = 0;

                // Each recipient gets a fresh copy, disposed at the end of the iteration after the
                // send has been awaited.
                using var memoryStream = new MemoryStream();

                await stream.CopyToAsync(memoryStream);

                // Copying leaves the copy's position at its end, so it is rewound before being
                // attached.
                memoryStream.Position = 0;

                // Template parameters are serialized to one JSON string. The configured
                // redirection link is joined straight to the path, so it needs a trailing slash. A
                // missing approval file name is sent as an empty string.
                var command = new SendEmailRequest
                {
                    EmailTemplate = "DPOREmailTemplate",
                    Sender = "noreply@mailer.example",
                    Receipient = recipient.Email,
                    Subject = $"Combined Daily Report {data.DateUI.Date.ToDateString()}",
                    RequestParameterKeyValuePair = JsonSerializer.Serialize(
                        new Dictionary<string, string>
                        {
                            { "UserName", recipient.Name },
                            { "Title", "Combined Daily Report" },
                            { "Message", $"Combined daily report: {data.DateUI:yyyy-MM-dd}. Please refer to the attachment for the report." },
                            { "RedirectionLink", $"{emailConfigurations.Value.EmailRedirectionLink}Operation/CombinedDailyReport/{data.DateUI:yyyy-MM-dd}" },
                            { "FileName", data.LastApproval?.FileName ?? ""}
                        }),
                };

                // Sends are awaited one at a time, so a failure partway stops the loop and later
                // recipients get no email.
                await notificationService.SendEmailWithAttachmentAsync(command, new FileParameter(memoryStream));
            }
        }
    }
}
