/*
 * Looks up daily production operations reports by date and emails an approved report as an Excel
 * download to active users whose addresses are in the stored recipient record. SendDPOREmailAsync
 * checks status and revision, downloads the report once, reads the first recipient record and
 * matches users by email. SendEmailAsync then copies that one download stream into a fresh
 * MemoryStream for each recipient and sends it with template parameters. The returned bool says
 * whether sending went ahead.
 */
using Brinotro.Core.Domain.Exceptions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using DataExtractorODataService.Brinotro.Service.DataExtractor.Domain.Directories;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using Microsoft.Extensions.Options;
using System.Text.Json;
using UserODataService.Brinotro.Service.User.Domain.Users;
using ProblemDetails = Brinotro.Core.Domain.Exceptions.ProblemDetails;

namespace FensaNor.CentralizedDatabaseSystem.Domain.DailyProductionOperationReports
{
    public class DailyProductionOperationReportService : IDailyProductionOperationReportService
    {
        private readonly IUnitGenericService<DailyProductionOperationsReport, ICentralizedDatabaseSystemUnitOfWork> service;
        private readonly IUnitGenericService<DailyProductionOperationsReportRecipient, ICentralizedDatabaseSystemUnitOfWork> dailyProductionOperationsReportRecipientService;
        private readonly IReportService reportService;
        private readonly INotificationService notificationService;
        private readonly IOptions<EmailConfigurations> emailConfigurations;
        private readonly IUnitGenericService<User, IUserUnitOfWork> userService;

        public DailyProductionOperationReportService(IUnitGenericService<DailyProductionOperationsReport, 
            ICentralizedDatabaseSystemUnitOfWork> service, IUnitGenericService<DailyProductionOperationsReportRecipient, 
            ICentralizedDatabaseSystemUnitOfWork> dailyProductionOperationsReportRecipientService, IReportService reportService,
            INotificationService notificationService,
            IOptions<EmailConfigurations> emailConfigurations, IUnitGenericService<User, IUserUnitOfWork> userService)
        {
            this.service = service;
            this.dailyProductionOperationsReportRecipientService = dailyProductionOperationsReportRecipientService;
            this.reportService = reportService;
            this.notificationService = notificationService;
            this.emailConfigurations = emailConfigurations;
            this.userService = userService;
        }

        public async Task<DailyProductionOperationsReport> GetDailyProductionOperationsReportAsync(DateTimeOffset date)
        {
            // DateTimeOffset equality compares the UTC instant, so the time of day must match too;
            // null is returned when no report has that date.
            return await service.Get().Where(x => x.Date == date).FirstOrDefaultAsync();
        }

        public async Task<bool> SendDPOREmailAsync(DailyProductionOperationsReport data, bool isManualAction = false)
        {
            // Unapproved reports throw rather than return false, so callers must handle the
            // exception or check the status first.
            if (data.Status != DailyProductionOperationsReportStatus.Approved)
            {
                throw new InvalidOperationException("Report not yet complete.");
            }
            // Automatic sends go out only for revision 0; for example, Revision 2 with
            // isManualAction false returns false, while a manual action sends any revision.
            if (!isManualAction && data.Revision > 0)
            {
                return false;
            }

            // One stream serves every recipient; SendEmailAsync rewinds it before each copy.
            var streamResult = await reportService.DownloadReportAsync(data.LastReportCompletion.ReportReferenceId, (int)ReportType.Excel);
            // Only the first recipient record is read, and its RecipientEmails list supplies every
            // address.
            var recipientRecord = await dailyProductionOperationsReportRecipientService.Get().FirstOrDefaultAsync();
            // A missing record and an empty address list both return false without sending.
            if (recipientRecord is null || recipientRecord?.RecipientEmails.Count <= 0)
            {
                return false;
            }

            // Users are matched by exact email against this array and only Active users are kept,
            // so addresses with no matching active user are skipped silently.
            string[] recipientEmails = recipientRecord.RecipientEmails.ToArray();
            var targetUsers = await userService.Get()
                .Where(x => recipientEmails.Contains(x.Email))
                .Where(x => x.Status == UserStatus.Active)
                .ToCollectionAsync(false);
            await SendEmailAsync(data, targetUsers, streamResult);

            // True is returned even when no user matched and no email went out.
            return true;
        }

        private async Task SendEmailAsync(DailyProductionOperationsReport data, ICollection<User> recipients, Stream stream)
        {
            // Null entries in the collection are skipped.
            foreach (var recipient in recipients.Where(x => x is not null))
            {
                // The previous recipient's CopyToAsync left the stream at its end, so without this
                // rewind every later attachment would be empty; the stream must be seekable.
                stream.Position = 0;
                using (MemoryStream ms = new MemoryStream())
                {
                    await stream.CopyToAsync(ms);
                    // The copy is rewound so the attachment is read from its start; it is disposed
                    // after each send.
                    ms.Position = 0;

                    // Template parameters are serialized to a JSON string; the route is appended
                    // directly after the configured redirection link with no separator added, and
                    // dates use the yyyy-MM-dd format.
                    var request = new NotificationAPI.SendEmailRequest
                    {
                        EmailTemplate = "DPOREmailTemplate",
                        Sender = "test@mail.example",
                        Receipient = recipient.Email,
                        Subject = $"SK10 Daily Production Operation Report {data.DateUI.Date.ToDateString()}",
                        RequestParameterKeyValuePair = JsonSerializer.Serialize(new Dictionary<string, string>()
                        {
                            { "UserName",recipient.Name},
                            { "Title", "SK10 Daily Production Operation Report" },
                            { "Message", $"SK10 daily production operation report for {data.DateUI:yyyy-MM-dd} has been published. Please refer to the attachment for the report." },
                            { "RedirectionLink",$"{emailConfigurations.Value.EmailRedirectionLink}Operation/DailyProductionOperationsReport/{data.DateUI:yyyy-MM-dd}" },
                            { "FileName",$"{data.LastReportCompletion.FileName}" }
                        }),
                    };

                    // Sends are awaited one at a time, so an exception here stops the remaining
                    // recipients from being emailed.
                    await notificationService.SendEmailWithAttachmentAsync(request, new NotificationAPI.FileParameter(ms));
                }
            }
           
        }
    }
}
