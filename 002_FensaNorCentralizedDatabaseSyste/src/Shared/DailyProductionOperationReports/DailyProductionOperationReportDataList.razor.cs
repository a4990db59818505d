/*
 * Lists daily production operation reports as cards, several to a row, and lets the user view,
 * open in a new tab, approve, reject, download, e-mail and trace each one. A Virtualize component
 * asks LoadDataAsync for rows; the query filters by the page-address CommonFilter, pages in whole
 * rows of chunkSize cards, and fills a shared user cache that the avatar helpers read while
 * rendering. Card buttons open dialogs through DialogService, and approval, rejection and a closed
 * view dialog save or reload the list. ReloadAsync depends on the Virtualize reference captured
 * during rendering, so it needs at least one render first.
 */
using AntDesign;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.DailyProductionOperationReports;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using INotificationService = FensaNor.CentralizedDatabaseSystem.Domain.Notifications.INotificationService;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using FensaNor.CentralizedDatabaseSystem.Shared.Loadings;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;
using Radzen;
using System.Collections.Concurrent;
using System.Reflection;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;


namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports
{
         /// <summary>
         /// Each Virtualize item is an array of up to chunkSize reports, which is one visual row of
         /// cards.
         /// </summary>
         public class DailyProductionOperationReportDataList : ComponentBase
    {
        /// <summary>
        /// Starts true and is replaced by the permission check in OnInitializedAsync; it controls
        /// whether the approve, reject, download and e-mail buttons are rendered.
        /// </summary>
        private bool isUserHavePermission = true;
        /// <summary>
        /// Number of matching reports, not of rows; the empty-state message and the row total are
        /// derived from it.
        /// </summary>
        private int count;
        /// <summary>
        /// Drives the thin progress bar at the top; it is set while LoadDataAsync runs and cleared
        /// in its finally block.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Stays true until the first load finishes, whether it succeeds or fails, so "No result
        /// found." cannot show before any data has been asked for.
        /// </summary>
        private bool initLoading = true;
        /// <summary>
        /// Captured by AddComponentReferenceCapture in BuildRenderTree; ReloadAsync calls
        /// RefreshDataAsync on it.
        /// </summary>
        private Virtualize<DailyProductionOperationsReport[]> virtualize = default!;
        /// <summary>
        /// Cache from e-mail to user record, matched case-insensitively. A lookup that finds no
        /// user stores null too, so an unknown address is queried only once and afterwards falls
        /// back to the letter avatar.
        /// </summary>
        private IDictionary<string, User> users = new ConcurrentDictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Property types that CanApprove checks for missing values. Properties of any other type,
        /// DateTime and bool for example, never block approval.
        /// </summary>
        private static readonly HashSet<Type> RequiredTypes = new HashSet<Type>
{
    typeof(string),

    typeof(DateTimeOffset),
    typeof(DateTimeOffset?),

    typeof(decimal),
    typeof(decimal?),

    typeof(int),
    typeof(int?),

    typeof(long),
    typeof(long?)
};

        /// <summary>
        /// Cascaded screen size information; it is used only to pick how many cards make one row.
        /// </summary>
        [CascadingParameter]
        private ScreenInfo ScreenInfo { get; set; } = default!;

        /// <summary>
        /// Cards per row: 3 when the screen variant is Md or wider, otherwise 1, and 1 when no
        /// ScreenInfo is cascaded. Paging, the row total, the placeholder and chunking all read
        /// this value, so they agree only as long as it stays the same during a load.
        /// </summary>
        private int chunkSize
        {
            get
            {
                if (ScreenInfo is null)
                    return 1;

                return ScreenInfo.Variant >= ScreenVariant.Md ? 3 : 1;
            }
        }
        /// <summary>
        /// A report date from the route. When present at initialisation, that day's report opens at
        /// once, and the property is cleared again after the dialog closes.
        /// </summary>
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = default!;

        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

        [Inject]
        private NavigationManager navigationManager { get; set; } = default!;

        [Inject]
        private DialogService DialogService { get; set; } = default!;

        [Inject]
        private IUserService UserService { get; set; } = default!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = default!;

        [Inject]
        private IContentUpdateNotificationService ContentUpdateNotificationService { get; set; } = default!;

        [Inject]
        private IGlobalDataSource GlobalDataSource { get; set; } = default!;

        [Inject]
        private IDailyProductionOperationReportService DailyProductionOperationReportService { get; set; } = default!;

        [Inject]
        private INotificationService NotificationService { get; set; } = default!;

        /// <summary>
        /// Injected e-mail settings, bound through the options pattern.
        /// </summary>
        [Inject]
        private IOptions<EmailConfigurations> EmailConfigurations { get; set; } = default!;

        /// <summary>
        /// Built from the current address in OnInitializedAsync, so the status and date range in
        /// the query string apply to the first load.
        /// </summary>
        public CommonFilter Filter { get; set; } = default!;

        /// <summary>
        /// Builds the filter, checks the permission, and opens a date's report straight away when a
        /// ReportDate came in.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            Filter = new(navigationManager);
            // Asks whether the user has read and write rights on the
            // DailyProductionOperationReport permission; the answer gates the action buttons on
            // every card.
            isUserHavePermission =await UserService.CheckHasPermissionAsync(null, new Permission() { Name = "DailyProductionOperationReport", HasReadPermissoin = true, HasWritePermission = true });

            if (ReportDate.HasValue)
            {
                // The route value is converted to UTC before the report is requested for that
                // date.
                await ShowDialogAsync(ReportDate.Value.ToUniversalTime());
            }
        }

        /// <summary>
        /// Asks the virtualizer to fetch its visible rows again through LoadDataAsync. The argument
        /// is ignored, so the method can also serve as an event handler that passes a value.
        /// </summary>
        public async Task ReloadAsync(object? cdr = null)
        {
            await virtualize.RefreshDataAsync();
            StateHasChanged();
        }

        /// <summary>
        /// Items provider for Virtualize. It translates the requested row window into a report
        /// window, runs the filtered and ordered query in its own scope, looks up the users it has
        /// not seen yet, and returns the reports grouped into rows. Any failure is reported through
        /// the notification service and an empty result is returned, so the grid stays usable.
        /// </summary>
        private async ValueTask<ItemsProviderResult<DailyProductionOperationsReport[]>> LoadDataAsync(ItemsProviderRequest request)
        {
            try
            {
                // StateHasChanged is called at once so the progress bar appears before the query
                // is awaited.
                isLoading = true;
                StateHasChanged();

                // The scope is disposed when the method returns, so the service and the user
                // lookups below do not outlive this load.
                using var scope = ServiceProvider.CreateScope();
                var iQueryable = GetGenericService(scope).Get();

                if (Filter.Status is not null)
                {
                    // Enum.Parse throws on a status text that matches no enum member; the catch
                    // below turns that into an error notification.
                    var status = Enum.Parse<DailyProductionOperationsReportStatus>(Filter.Status);
                    iQueryable = iQueryable.Where(x => x.Status == status);
                }

                // The range is used only when it has a start. Both ends are converted to UTC and
                // are inclusive.
                if (Filter.DateRange?.Start is not null)
                {
                    var start = Filter.DateRange.Start.ToUniversalTime();
                    var end = Filter.DateRange.End.ToUniversalTime();

                    iQueryable = iQueryable.Where(x => x.Date >= start).Where(x=>x.Date <= end);
                }

                // Only reports dated strictly before 14 hours ago are listed. For example, at
                // 20:00 local time the cutoff is 06:00 local that same day, and a report dated
                // exactly 06:00 is left out.
                DateTime cutoff = DateTime.Now.AddHours(-14).ToUniversalTime();

                // Virtualize counts in rows, while the query counts in reports. With chunkSize 3,
                // a request for StartIndex 4 and Count 5 skips 12 reports and takes 15.
                var startIndex = request.StartIndex * chunkSize;
                var takeCount = request.Count * chunkSize;

                // Sorting newest first before Skip and Take keeps each window stable between
                // requests.
                var items = await iQueryable
                    .Where(x => x.Date < cutoff)
                    .OrderByDescending(x => x.Date)
                    .Skip(startIndex)
                    .Take(takeCount)
                    .ToCollectionAsync(true);

                // All matching reports are counted, not only this window's, so the virtualizer
                // can ask for the rows past it.
                count = (int)((CountedCollection<DailyProductionOperationsReport>)items).TotalCount.GetValueOrDefault();
                // Rows needed for all matching reports, with a partial last row. With 10 reports
                // and chunkSize 3 this gives 4 rows, the last holding one card.
                var totalRows = (int)Math.Ceiling((double)count / chunkSize);

                // Reports without a user are skipped; they render the anonymous avatar and "N/A".
                var emails = items
                    .Where(x => !string.IsNullOrEmpty(x.User))
                    .Select(x => x.User!);

                // Only e-mails missing from the cache trigger a query, each in a scope of its own.
                // Repeated e-mails within one window are looked up only once, since the first
                // lookup stores its result.
                foreach (var email in emails)
                {
                    if (!users.TryGetValue(email, out var user))
                    {
                        using var scope1 = ServiceProvider.CreateScope();
                        // Both sides are upper-cased, so the match ignores case, like the cache's
                        // comparer does.
                        user = await GetUserGenericService(scope1).Get().FirstOrDefaultAsync(x => x.Email.ToUpper() == email.ToUpper());
                        users[email] = user;
                    }
                }

                // Chunk splits the window into arrays of chunkSize; the last array may be shorter.
                var chunks = items.Chunk(chunkSize).ToList();
                return new ItemsProviderResult<DailyProductionOperationsReport[]>(chunks, totalRows);
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                // Runs whether the load succeeded or failed, so the spinner always stops and the
                // empty state can show.
                initLoading = false;
                isLoading = false;
                StateHasChanged();
            }

            // Reached only after an exception: no rows are returned, with the count left by the
            // last load.
            return new ItemsProviderResult<DailyProductionOperationsReport[]>([], count);
        }

        private void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// Resolves the report service from the caller's scope, so its lifetime ends with the
        /// caller's using.
        /// </summary>
        private IGenericService<DailyProductionOperationsReport> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyProductionOperationsReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        /// <summary>
        /// Opens the report's page for its display date, formatted yyyy-MM-dd, in a new browser tab
        /// by calling window.open through JS interop.
        /// </summary>
        private ValueTask OpenInNewTabAsync(DailyProductionOperationsReport data)
        {
            return JSRuntime.InvokeVoidAsync("open", $"./Operation/DailyProductionOperationReport/{data.DateUI:yyyy-MM-dd}", "_blank");
        }

        /// <summary>
        /// Card "View" button: opens the report by its stored Date.
        /// </summary>
        private Task ShowDialogAsync(DailyProductionOperationsReport data)
        {
            return ShowDialogAsync(data.Date);

        }

        /// <summary>
        /// Starts fetching the full report and gives that task to a LoadingMessage dialog, then
        /// opens the fetched report full-screen. The dialog title is the date in local short form.
        /// The fetched report is also put in GlobalDataSource.DailyProductionOperationReportView.
        /// After the view dialog closes, ReportDate is cleared and the list reloads, so the cards
        /// show whatever changed while it was open.
        /// </summary>
        private async Task ShowDialogAsync(DateTimeOffset date)
        {
            try
            {
                ReportDate = date;

                using var scope = ServiceProvider.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<IDailyProductionOperationReportService>();
                // The fetch is started before the loading dialog opens and is awaited only
                // afterwards, so both run together.
                var dporItemTask = service.GetDailyProductionOperationsReportAsync(date);
                await DialogService.OpenAsync<LoadingMessage>("", new Dictionary<string, object>() 
                { 
                    { "Message", "Retrieving report. Please wait..." },
                    { "Task", dporItemTask },
                }, Constant.LoadingDialogOptions);

                var dpor = await dporItemTask;
                GlobalDataSource.DailyProductionOperationReportView = dpor;
                await DialogService.OpenAsync<DailyProductionOperationReportView>(date.ToLocalTime().ToString("d"),
                new Dictionary<string, object>() { { "Data", dpor } }, Constant.FullScreenDialogOptions);

                ReportDate = null;
                await ReloadAsync();

            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }

        }

        /// <summary>
        /// Starts the download first and shows a loading dialog that receives the running task.
        /// DownloadAsync catches its own errors, so this task does not fault.
        /// </summary>
        private Task DownloadWithLoadingAsync(DailyProductionOperationsReport dpor)
        {
            var downloadTask = DownloadAsync(dpor);
            return DialogService.OpenAsync<LoadingMessage>("", new Dictionary<string, object>()
            {
                { "Message", "Generating report. Please wait..." },
                { "Task", downloadTask },
            },Constant.LoadingDialogOptions);
        }

        /// <summary>
        /// Streams the file of the report's last approval to the browser. A report that was never
        /// approved raises an exception, which the catch below turns into an error notification. A
        /// null stream ends the method quietly.
        /// </summary>
        private async Task DownloadAsync(DailyProductionOperationsReport dpor)
        {
            try
            {
                if (dpor.LastReportCompletion is null)
                {
                    throw new InvalidOperationException("Report never approved before.");
                }
                using var scope = ServiceProvider.CreateScope();
                var reportService = scope.ServiceProvider.GetRequiredService<IReportService>();
                var stream = await reportService.DownloadReportAsync(dpor.LastReportCompletion.ReportReferenceId);

                if (stream is not null)
                {
                    // The stream reference is passed to the JS function downloadFileFromStream
                    // under the stored file name, and it is disposed once that call returns.
                    using var streamRef = new DotNetStreamReference(stream: stream);
                    await JSRuntime.InvokeVoidAsync("downloadFileFromStream", dpor.LastReportCompletion.FileName, streamRef);
                }               
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        private IGenericService<User> GetUserGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<User, IUserUnitOfWork>>();
        }

        private IGenericService<DailyProductionOperationsReportRecipient> GetRecipientGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyProductionOperationsReportRecipient, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        /// <summary>
        /// Text for the letter avatar: "NA" for no e-mail, the name-based initials from UserService
        /// for a cached user, and otherwise the first character of the e-mail. A cached null user
        /// also falls through to the first character.
        /// </summary>
        private string GetAvatarName(string email)
        {
            if (string.IsNullOrEmpty(email))
                return "NA";

            if (users.TryGetValue(email, out var user) && user is not null)
                return UserService.GetAvatarName(user.Name);

            return $"{email[0]}";
        }

        /// <summary>
        /// CSS colour for the avatar: a base tone when there is no e-mail, the user's personalised
        /// colour when it is set, and blue otherwise, including for users not found.
        /// </summary>
        private string GetAvatarColor(string email)
        {
            if (string.IsNullOrEmpty(email))
                return "var(--color-base-300)";

            if (users.TryGetValue(email, out var user))
                return user?.UserPersonalization?.AvatarColor ?? "var(--color-blue-500)";

            return "var(--color-blue-500)";
        }

        /// <summary>
        /// Image path "avatar\\{AvatarId}.png" for a cached user whose AvatarId is set and
        /// non-zero. An empty string for every other case makes RenderAvatar fall back to the
        /// letter or the silhouette.
        /// </summary>
        private string GetAvatarIcon(string email)
        {            
            if (!string.IsNullOrEmpty(email) && users.TryGetValue(email, out var user))
            {
                return user switch
                {
                    null or { UserPersonalization.AvatarId: null or 0 } => string.Empty,
                    _ => $"avatar\\{user?.UserPersonalization?.AvatarId}.png"
                };
            }

            return string.Empty;
        }

        /// <summary>
        /// Opens the audit trail dialog for this report's Id under the
        /// DailyProductionOperationsReport table name; the dialog's result is not used.
        /// </summary>
        private async Task ShowAuditTrailAsync(DailyProductionOperationsReport dpor)
        {
            var result = await DialogService.OpenAsync<AuditTrailTable>($"Daily Production Operation Report : {dpor.DateUI.ToDateString()}",
                new Dictionary<string, object>() {
                    { "Id", dpor.Id },
                    { "TableName", nameof(DailyProductionOperationsReport)}
                },
                new DialogOptions()
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                });
        }

        /// <summary>
        /// Asks for confirmation with an approve or a reject wording. Only an explicit true counts,
        /// so closing the dialog or any other result means no.
        /// </summary>
        private async Task<bool> ShowApprovalDialogAsync(bool isApprove = true)
        {
            string message = isApprove ? "Are you sure to approve this report?" : "Are you sure to reject this report?";

            var result = await DialogService.OpenAsync<GenericConfirmationDialog>("Approval", new Dictionary<string, object>() { { "ConfirmationText", message } },
               new DialogOptions()
               {
                   Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                   Resizable = true,
                   Draggable = true
               });

            return result == true;
        }
        /// <summary>
        /// Runs the approval under a loading dialog. The approval task starts before the dialog
        /// opens and catches its own errors.
        /// </summary>
        private Task ApproveWithLoadingAsync(DailyProductionOperationsReport dpor)
        {
            var approveTask = ApproveAfterConfirmAsync(dpor);
            return DialogService.OpenAsync<LoadingMessage>("", new Dictionary<string, object>()
            {
                { "Message", "Generating report. Please wait..." },
                { "Task", approveTask },
            },Constant.LoadingDialogOptions);
        }

        /// <summary>
        /// Only approved reports can be e-mailed; anything else gets a warning and no dialog. After
        /// confirmation, the most recent dialog is closed, the send runs under a loading dialog,
        /// and success is announced once that dialog's await returns.
        /// </summary>
        private async Task SendEmailWithLoadingAsync(DailyProductionOperationsReport dpor)
        {
            if (dpor.Status is not DailyProductionOperationsReportStatus.Approved)
            {
                BrinotroNotificationService.NotifyWarning("Report not yet approved.");
                return;
            }

            var result = await DialogService.OpenAsync<GenericConfirmationDialog>("Send Email", new Dictionary<string, object>() { { "ConfirmationText", $"Confirm sending this report?" } },
               new DialogOptions()
               {
                   Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                   Resizable = true,
                   Draggable = true
               });

            if ((bool?)result != true)
                return;

            DialogService.Close();
            // This call passes true as its second argument, while the send that follows an
            // approval passes false.
            var sendEmailTask = DailyProductionOperationReportService.SendDPOREmailAsync(dpor,true);
            await DialogService.OpenAsync<LoadingMessage>("", new Dictionary<string, object>()
            {
                { "Message", "Sending report. Please wait..." },
                { "Task", sendEmailTask },
            }, Constant.LoadingDialogOptions);

            BrinotroNotificationService.NotifySuccess("Action completed.");
        }

        /// <summary>
        /// Approves the report and records who did it, generates the PDF, and saves. The revision
        /// goes up only when the report already had a completion, so the first approval keeps its
        /// revision and later approvals add " Rev n" to the file name.
        /// </summary>
        private async Task ApproveAfterConfirmAsync(DailyProductionOperationsReport data)
        {
            try
            {
                using var scope = ServiceProvider.CreateScope();
                var service = GetGenericService(scope);
                data.Status = DailyProductionOperationsReportStatus.Approved;

                if (data.LastReportCompletion is not null)
                {
                    data.Revision++;
                }

                data.User = GlobalDataSource.User.Email;
                data.UserDepartment = GlobalDataSource.User.Department;
                data.UserPosition = GlobalDataSource.User.Position;

                // Revision 0 gives no suffix; revision 2 gives " Rev 2", so the name ends "_SK10
                // Daily Production Operations Report Rev 2.pdf" after the yyMMdd date.
                var revision = (data.Revision == 0) ? string.Empty : $" Rev {data.Revision}";
                var fileName = $"{data.DateUI:yyMMdd}_SK10 Daily Production Operations Report{revision}.pdf";

                // A new completion is added to the report's history and also becomes the last one
                // that DownloadAsync and the card's "User" line read.
                data.LastReportCompletion = new ReportCompletion
                {
                    CompletedDateTime = DateTime.UtcNow,
                    CompletedBy = GlobalDataSource.User.Name,
                    FileName = fileName,
                };

                data.ReportCompletions.Add(data.LastReportCompletion);

                using var scope1 = ServiceProvider.CreateScope();
                var reportService = scope1.ServiceProvider.GetRequiredService<IReportService>();
                var reportReferenceId = await reportService.GenerateDailyProductionOperationsReportAsync(fileName,data);
                // The generated file's reference is set before UpdateAsync, so the saved record
                // points to the file that DownloadAsync fetches.
                data.LastReportCompletion.ReportReferenceId = reportReferenceId;

                await service.UpdateAsync(data, data.Id);

                BrinotroNotificationService.NotifySuccess("Report approved.");

                // The e-mail is sent in the background with a scope of its own, since this
                // method's scopes are disposed when it returns. The task is not awaited, so its
                // failures never reach the catch below.
                _ = Task.Run(async () =>
                {
                    using var scope = ServiceProvider.CreateScope();
                    var dporService = scope.ServiceProvider.GetRequiredService<IDailyProductionOperationReportService>();
                    await dporService.SendDPOREmailAsync(data,false);
                });

                // DialogService.Close closes the most recently opened dialog.
                DialogService.Close();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Card "Approve" button: already approved reports only get an info message; incomplete
        /// ones get a warning; complete ones are confirmed and then approved under a loading
        /// dialog.
        /// </summary>
        private async Task ApproveAsync(DailyProductionOperationsReport data)
        {
            try
            {
                if (data.Status is DailyProductionOperationsReportStatus.Approved)
                {
                    BrinotroNotificationService.NotifyInfo("The report has already approved.");
                    return;
                }

                if (CanApprove(data))
                {
                    bool result = await ShowApprovalDialogAsync();
                    if (result)
                    {
                        await ApproveWithLoadingAsync(data);
                    }
                }
                else
                {
                    BrinotroNotificationService.NotifyWarning("Please complete all the required fields.");
                }
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// A report is complete when no checked property is missing. A property counts as missing
        /// when its value is null or a whitespace-only string. Properties are left out when their
        /// name contains Remark or Extras, when they are Id, xmin, User, UserPosition or
        /// UserDepartment, or when their type is not in RequiredTypes. So a null decimal? blocks
        /// approval, while an int of 0 does not.
        /// </summary>
        private bool CanApprove(DailyProductionOperationsReport? data)
        {
            if (data is null)
                return false;

            var missingFields = data.GetType().GetProperties()
    .Where(x => x.GetValue(data) != null
        ? x.GetValue(data) is string value && string.IsNullOrWhiteSpace(value)
        : true).Where(x => !x.Name.Contains("Remark"))
    .Where(x => !x.Name.Contains("Extras"))
    .Where(x => !x.Name.Equals("Id"))
    .Where(x => !x.Name.Equals("xmin"))
    .Where(x => !x.Name.Equals("User"))
    .Where(x => !x.Name.Equals("UserPosition"))
    .Where(x => !x.Name.Equals("UserDepartment"))
    .Where(x => RequiredTypes.Contains(x.PropertyType));


            return !missingFields.Any();
        }

        /// <summary>
        /// After a confirmed reject, sets the status to Rejected, records only the user's e-mail,
        /// and saves. The most recent dialog is closed whether or not the user confirmed.
        /// </summary>
        private async Task RejectAsync(DailyProductionOperationsReport data)
        {
            try
            {
                bool result = await ShowApprovalDialogAsync(false);

                if (result)
                {
                    using var scope = ServiceProvider.CreateScope();
                    var service = GetGenericService(scope);
                    data.Status = DailyProductionOperationsReportStatus.Rejected;
                    data.User = GlobalDataSource.User.Email;
                    await service.UpdateAsync(data, data.Id);
                    BrinotroNotificationService.NotifySuccess("Report rejected.");
                }

                DialogService.Close();              
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Renders the progress bar, then the empty-state picture once a finished load found no
        /// reports, then the virtualized rows.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "fixed w-full px-3 z-50");
            builder.OpenElement(2, "progress");
            builder.AddAttribute(3, "class", "progress h-2 w-100 progress-success");
            builder.AddAttribute(4, "hidden", !isLoading);
            builder.CloseElement();
            builder.CloseElement();

            if (!initLoading && count == 0)
            {
                builder.OpenComponent<GenericDescription>(5);
                builder.AddComponentParameter(6, "Height", "40vh");
                builder.AddComponentParameter(7, "ImageFile", ImageFile.DataExtraction);
                builder.AddComponentParameter(8, "Description", "No result found.");
                builder.CloseComponent();
            }

            builder.OpenComponent<Virtualize<DailyProductionOperationsReport[]>>(9);
            builder.AddComponentParameter(10, "ItemsProvider", new ItemsProviderDelegate<DailyProductionOperationsReport[]>(LoadDataAsync));
            // Row height in pixels given to Virtualize; the placeholder cards use the same 318 px
            // minimum height, so scrolling estimates match.
            builder.AddComponentParameter(11, "ItemSize", 318f);
            builder.AddComponentParameter(12, "OverscanCount", 1);
            builder.AddComponentParameter(13, "Placeholder", (RenderFragment<PlaceholderContext>)(_ => RenderPlaceholder));
            builder.AddComponentParameter(14, "ItemContent", (RenderFragment<DailyProductionOperationsReport[]>)(row => rowBuilder => RenderRow(rowBuilder, row)));
            // Keeps the Virtualize instance that ReloadAsync refreshes.
            builder.AddComponentReferenceCapture(15, value => virtualize = (Virtualize<DailyProductionOperationsReport[]>)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Skeleton row shown for rows still loading, with chunkSize cards so it is as wide as a
        /// loaded row.
        /// </summary>
        private void RenderPlaceholder(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "grid grid-cols-1 md:grid-cols-3 gap-1 mt-1 px-1");
            for (int i = 0; i < chunkSize; i++)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "card bg-base-100 w-full overflow-hidden border border-base-300 min-h-[318px]");
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "px-4 pt-4 pb-3 flex justify-between items-center");
                builder.OpenComponent<AntDesign.Skeleton>(6);
                builder.AddComponentParameter(7, "Active", true);
                builder.AddComponentParameter(8, "ParagraphRows", (int?)5);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// One row of report cards. Each card has a header with the local report date and the
        /// status badge, the avatar with the approver and revision, the last-updated time, the
        /// approve and reject buttons when permitted, and an action bar of three or five buttons.
        /// </summary>
        private void RenderRow(RenderTreeBuilder builder, DailyProductionOperationsReport[] row)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "grid grid-cols-1 md:grid-cols-3 gap-1 mt-1 px-1");

            foreach (var context in row)
            {
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "card bg-base-100 w-full overflow-hidden border border-base-300");
                // Keys each card by report Id, so Blazor ties the card's elements to the same
                // report when rows refresh.
                builder.SetKey(context.Id);

                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "px-4 pt-4 pb-3 flex justify-between items-center");
                builder.OpenElement(6, "span");
                builder.AddAttribute(7, "class", "text-base font-semibold text-base-content");
                builder.AddContent(8, $"Report Date: {context.Date.ToLocalTime():d}");
                builder.CloseElement();
                builder.AddContent(9, RenderStatusBadge(context));
                builder.CloseElement();

                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "px-4 pt-2");

                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "d-flex flex-row align-items-center mb-3");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "flex items-center gap-x-2");
                builder.AddContent(16, RenderAvatar(context.User));

                // "N/A" when the report has no user; otherwise the name stored in the last
                // completion, which can be null when there is none.
                var completedBy = string.IsNullOrEmpty(context.User) ? "N/A" : context.LastReportCompletion?.CompletedBy;
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "flex flex-col");
                builder.OpenElement(19, "span");
                builder.AddAttribute(20, "class", "truncate text-base-content");
                builder.AddAttribute(21, "title", completedBy);
                builder.AddContent(22, $"User : {completedBy}");
                builder.CloseElement();
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "class", "text-xs text-base-content");
                builder.AddContent(25, $"Revision : {context.Revision}");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "class", "mb-3");
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "bg-gradient-to-r from-slate-100 to-gray-100 p-2.5 rounded");
                builder.AddMarkupContent(30, "<div class=\"flex items-center\"><svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 mr-1.5 text-base-content/50\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M12 8v4l3 3m6-3a9 9 0 11-18 0 9 9 0 0118 0z\"></path></svg>\n<span class=\"text-xs font-medium text-base-content/80\">Last Updated</span></div>");
                builder.OpenElement(31, "p");
                builder.AddAttribute(32, "class", "text-sm text-base-content mt-1 mb-0 pl-5.5");
                builder.AddContent(33, context.LastUpdatedDateTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // Approving, rejecting, downloading and e-mailing need the report permission, as
                // the buttons in the report's own view do.
                if (isUserHavePermission)
                {
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "flex gap-2 mb-3");
                    builder.OpenElement(36, "button");
                    builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApproveAsync(context)));
                    builder.AddAttribute(38, "class", "btn btn-sm btn-success btn-soft flex-1 gap-1");
                    // Approve is disabled for approved reports and Reject for rejected ones, so
                    // each can be pressed again only after the status changes.
                    builder.AddAttribute(39, "disabled", context.Status == DailyProductionOperationsReportStatus.Approved);
                    builder.AddMarkupContent(40, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M5 13l4 4L19 7\"></path></svg>\nApprove\n");
                    builder.CloseElement();
                    builder.OpenElement(41, "button");
                    builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RejectAsync(context)));
                    builder.AddAttribute(43, "class", "btn btn-sm btn-error btn-soft flex-1 gap-1");
                    builder.AddAttribute(44, "disabled", context.Status == DailyProductionOperationsReportStatus.Rejected);
                    builder.AddMarkupContent(45, "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M6 18L18 6M6 6l12 12\"></path></svg>\nReject\n");
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "border-t border-base-300");
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "grid grid-cols-5 divide-x divide-base-200");
                builder.AddContent(50, RenderActionButton(
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowDialogAsync(context)),
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content/80 mb-1\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M15 12a3 3 0 11-6 0 3 3 0 016 0z\"></path>\n<path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M2.458 12C3.732 7.943 7.523 5 12 5c4.478 0 8.268 2.943 9.542 7-1.274 4.057-5.064 7-9.542 7-4.477 0-8.268-2.943-9.542-7z\"></path></svg>",
                    "View"));
                builder.AddContent(51, RenderActionButton(
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = OpenInNewTabAsync(context); }),
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content/80 mb-1\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M10 6H6a2 2 0 00-2 2v10a2 2 0 002 2h10a2 2 0 002-2v-4M14 4h6m0 0v6m0-6L10 14\"></path></svg>",
                    "New Tab"));
                if (isUserHavePermission)
                {
                    builder.AddContent(52, RenderActionButton(
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadWithLoadingAsync(context)),
                        "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content/80 mb-1\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M4 16v1a3 3 0 003 3h10a3 3 0 003-3v-1m-4-4l-4 4m0 0l-4-4m4 4V4\"></path></svg>",
                        "Download"));
                    builder.AddContent(53, RenderActionButton(
                        EventCallback.Factory.Create<MouseEventArgs>(this, () => SendEmailWithLoadingAsync(context)),
                        "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content/80 mb-1\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M3 8l7.89 5.26a2 2 0 002.22 0L21 8M5 19h14a2 2 0 002-2V7a2 2 0 00-2-2H5a2 2 0 00-2 2v10a2 2 0 002 2z\"></path></svg>",
                        "Email"));
                }
                builder.AddContent(54, RenderActionButton(
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowAuditTrailAsync(context)),
                    "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-4 w-4 text-base-content/80 mb-1\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\"><path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"M12 8v4l3 3m6-3a9 9 0 11-18 0 9 9 0 0118 0z\"></path></svg>",
                    "History"));
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Badge colour by status: success for Approved, warning for Rejected, info for the rest.
        /// Approved, Rejected and the enum's zero value also get a tooltip that shows the report's
        /// Remark.
        /// </summary>
        private static RenderFragment RenderStatusBadge(DailyProductionOperationsReport report) => builder =>
        {
            var badgeClass = report.Status switch
            {
                DailyProductionOperationsReportStatus.Approved => "badge badge-success",
                DailyProductionOperationsReportStatus.Rejected => "badge badge-warning",
                _ => "badge badge-info",
            };

            var withTooltip = report.Status == DailyProductionOperationsReportStatus.Approved
                || report.Status == DailyProductionOperationsReportStatus.Rejected
                || report.Status == default(DailyProductionOperationsReportStatus);

            if (withTooltip)
            {
                builder.OpenComponent<AntDesign.Tooltip>(0);
                builder.AddComponentParameter(1, "Placement", AntDesign.Placement.BottomLeft);
                builder.AddComponentParameter(2, "Title", report.Remark);
                builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(badgeBuilder =>
                {
                    badgeBuilder.OpenElement(0, "div");
                    badgeBuilder.AddAttribute(1, "class", badgeClass);
                    badgeBuilder.AddContent(2, report.Status.ToString());
                    badgeBuilder.CloseElement();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", badgeClass);
                builder.AddContent(6, report.Status.ToString());
                builder.CloseElement();
            }
        };

        /// <summary>
        /// Round avatar with the user's colour. It shows the avatar image when there is one, a
        /// silhouette when there is no e-mail, and the letter name otherwise.
        /// </summary>
        private RenderFragment RenderAvatar(string? email) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "avatar avatar-placeholder");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "w-14 rounded-full");
            builder.AddAttribute(4, "style", "background-color: " + GetAvatarColor(email!));

            var icon = GetAvatarIcon(email!);
            if (!string.IsNullOrEmpty(icon))
            {
                builder.OpenElement(5, "img");
                builder.AddAttribute(6, "src", icon);
                builder.CloseElement();
            }
            else if (string.IsNullOrWhiteSpace(email))
            {
                builder.AddMarkupContent(7, "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\" fill=\"currentColor\" class=\"w-8 h-8 text-white\"><path fill-rule=\"evenodd\" d=\"M7.5 6a4.5 4.5 0 1 1 9 0 4.5 4.5 0 0 1-9 0ZM3.751 20.105a8.25 8.25 0 0 1 16.498 0 .75.75 0 0 1-.437.695A18.683 18.683 0 0 1 12 22.5c-2.786 0-5.433-.608-7.812-1.7a.75.75 0 0 1-.437-.695Z\" clip-rule=\"evenodd\"></path></svg>");
            }
            else
            {
                builder.OpenElement(8, "span");
                builder.AddAttribute(9, "class", "text-xl text-white uppercase");
                builder.AddContent(10, GetAvatarName(email));
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
        };

        /// <summary>
        /// Button for the card's action bar: the given icon markup is placed above the label, and
        /// the click runs the given callback.
        /// </summary>
        private static RenderFragment RenderActionButton(EventCallback<MouseEventArgs> onClick, string iconMarkup, string label) => builder =>
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "class", "action-button p-2.5 flex flex-col items-center justify-center hover:bg-base-200/50 transition-colors");
            builder.AddAttribute(2, "onclick", onClick);
            builder.AddMarkupContent(3, iconMarkup);
            builder.AddMarkupContent(4, $"<span class=\"text-xs text-base-content\">{label}</span>");
            builder.CloseElement();
        };

        private RenderFragment GetLoading()
        {
            return __builder2 =>
            {
                __builder2.AddMarkupContent(0, "<span class=\"loading loading-lg loading-spinner text-primary\"></span>\n");
            };
        }
    }
}
