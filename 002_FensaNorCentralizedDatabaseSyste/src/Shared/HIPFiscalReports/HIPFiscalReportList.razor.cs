/*
 * Lists the latest revision of each daily HIP fiscal metering report in a virtualized view where
 * each virtual row holds a chunk of one or three reports, depending on screen width. LoadDataAsync
 * turns the Filter's status and date range into a query. It pages the query by multiplying the
 * virtualizer's row window by chunkSize, and it turns the total report count into a row count.
 * Opening a report shows a full-screen dialog and reloads the list when the dialog closes;
 * OnInitializedAsync does this at once when ReportDate is set. Downloads run behind a loading
 * dialog and stream the approved file to the browser through JS interop. A case-insensitive user
 * cache backs the avatar helpers, and each data call resolves its services from a fresh DI scope
 * that is disposed when the call ends.
 */
using Brinotro.Core.Domain.Extensions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.ContentUpdates;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Reports;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using FensaNor.CentralizedDatabaseSystem.Shared.Loadings;
using BrinotroCore = Brinotro.Core.Domain;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserProto = UserODataService.Brinotro.Service.User.Domain.Users.User;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using Microsoft.OData.Edm;
using Radzen;
using System.Collections.Concurrent;
using System.Security.Claims;
using static AntDesign.EnumerableExtensions;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports
{
    public partial class HIPFiscalReportList : ComponentBase
    {
        /// <summary>
        /// Stays true until the first LoadDataAsync call finishes, whether it succeeds or fails,
        /// because its finally block clears it.
        /// </summary>
        private bool initLoading = true;
        /// <summary>
        /// Stays true until OnInitializedAsync replaces it with the result of the permission check.
        /// </summary>
        private bool isUserHavePermission = true;
        /// <summary>
        /// Holds the total number of matching reports, not rows, from the last successful query;
        /// the failure path of LoadDataAsync reuses it.
        /// </summary>
        private int count;
        private bool isLoading;
        /// <summary>
        /// Set only once the Virtualize component has rendered; ReloadAsync dereferences it.
        /// </summary>
        private Virtualize<DailyHIPFiscalMeteringReport[]>? virtualize;

        /// <summary>
        /// Sets how many reports share one virtual row: 3 at Lg or wider, otherwise 1. A null
        /// ScreenInfo makes the comparison false, so it yields 1.
        /// </summary>
        private int chunkSize => ScreenInfo?.Variant >= Models.ScreenVariant.Lg ? 3 : 1;

        [CascadingParameter]
        private Models.ScreenInfo ScreenInfo { get; set; }

        [Parameter]
        public Date? ReportDate { get; set; }


        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        [Inject]
        private BrinotroNotificationService BrinotroNotificationService { get; set; }

        [Inject]
        private NavigationManager navigationManager { get; set; }

        [Inject]
        private DialogService DialogService { get; set; }

        [Inject]
        private IUserService UserService { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Inject]
        private IContentUpdateNotificationService ContentUpdateNotificationService { get; set; }

        [Inject]
        private IGlobalDataSource GlobalDataSource { get; set; }

        /// <summary>
        /// Maps email to user, case-insensitively; GetUsersAsync fills it and the avatar helpers
        /// only read it.
        /// </summary>
        private IDictionary<string, UserProto> users { get; set; } = new ConcurrentDictionary<string, UserProto>(StringComparer.OrdinalIgnoreCase);

        public Models.CommonFilter Filter { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The check asks for both read and write on "CombinedDailyReport".
            isUserHavePermission = await UserService.CheckHasPermissionAsync(
                permission: new Permission()
                {
                    Name = "CombinedDailyReport",
                    HasReadPermissoin = true,
                    HasWritePermission = true
                }
            );

            Filter = new(
                navigationManager: navigationManager
            );

            // Awaiting here keeps initialization suspended until the dialog for the requested date
            // is closed.
            if (ReportDate is not null)
            {
                await ShowDialogAsync(ReportDate.Value);
            }
        }

        public async Task ReloadAsync(object cdr = null)
        {
            // Makes the virtualizer call LoadDataAsync again for its current window, then
            // re-renders.
            await virtualize.RefreshDataAsync();
            StateHasChanged();
        }

        private async ValueTask<ItemsProviderResult<DailyHIPFiscalMeteringReport[]>> LoadDataAsync(ItemsProviderRequest request)
        {
            try
            {
                // Sets the flag and re-renders before the query so the busy state shows while the
                // request runs.
                isLoading = true;
                StateHasChanged();

                using var serviceScope = ServiceProvider.CreateScope();

                var query = GetGenericService(serviceScope)
                    .Get();

                // The value "Approved" keeps only approved reports; any other non-null value keeps
                // every report that is not approved.
                if (Filter?.Status is not null)
                {
                    query = Filter.Status == DailyHIPFiscalMeteringReportStatus.Approved.ToString()
                        ? query.Where(report => report.Status == DailyHIPFiscalMeteringReportStatus.Approved)
                        : query.Where(report => report.Status != DailyHIPFiscalMeteringReportStatus.Approved);
                }

                // A range with a start and no end yet is filtered on its start only.
                if (Filter?.DateRange?.Start is not null)
                {
                    // Only the year, month and day of the range are used, so time parts never
                    // narrow the filter.
                    var start = new DateTime(Filter.DateRange.Start.Value.Year, Filter.DateRange.Start.Value.Month, Filter.DateRange.Start.Value.Day);
                    query = query.Where(report => report.Date >= new Date(start.Year,start.Month,start.Day));

                    if (Filter.DateRange.End is not null)
                    {
                        var end = new DateTime(Filter.DateRange.End.Value.Year, Filter.DateRange.End.Value.Month, Filter.DateRange.End.Value.Day);
                        query = query.Where(report => report.Date <= new Date(end.Year,end.Month,end.Day));
                    }
                    
                }

                // The virtualizer counts rows while the query counts reports. For example, with
                // chunkSize 3, StartIndex 4 and Count 5, this gives skip 12 and take 15.
                var skip = request.StartIndex * chunkSize;
                var take = request.Count * chunkSize;
                // Only IsLatest revisions are kept, newest date first. The projection fetches just
                // the fields the list shows, and the cast below expects the returned collection to
                // be a CountedCollection.
                var reports = await query
                            .Where(x => x.IsLatest)
                            .OrderByDescending(combinedDailyReport => combinedDailyReport.Date)
                            .Skip(skip)
                            .Take(take)
                            .Select(x => new DailyHIPFiscalMeteringReport
                            {
                                Id = x.Id,
                                Date = x.Date,
                                Status = x.Status,
                                Approval = x.Approval,
                                Revision = x.Revision,
                                LastUpdatedDateTime = x.LastUpdatedDateTime,
                            })
                            .ToCollectionAsync(true);

                // This counts all reports that match, not only the ones returned for this window,
                // so the virtualizer's total covers every row.
                count = (int)((BrinotroCore.Results.CountedCollection<DailyHIPFiscalMeteringReport>)reports).TotalCount.GetValueOrDefault();

                // Calculate the total number of chunks
                int totalChunks = (int)Math.Ceiling((double)count / chunkSize);

                // Split reports into chunks
                var chunks = reports.Chunk(chunkSize)
                    .ToList();

                // Rows are built from the total report count. For example, a count of 10 with
                // chunkSize 3 gives 4 rows of 3, 3, 3 and 1 reports, so the last row can be
                // shorter.
                return new ItemsProviderResult<DailyHIPFiscalMeteringReport[]>(
                    items: chunks,
                    totalItemCount: totalChunks
                );
            }
            catch (Exception ex)
            {
                // The error is shown to the user and the method falls through to the empty result
                // below.
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                // This runs on both paths, before either result is returned, so the loading flags
                // are always cleared.
                initLoading = false;
                isLoading = false;
                StateHasChanged();
            }

            // Reached only after an exception: no rows, with the count kept from the last
            // successful load.
            return new ItemsProviderResult<DailyHIPFiscalMeteringReport[]>(
                items: [],
                totalItemCount: count
            )
            ;
        }

        /// <summary>
        /// Queries only the emails not already cached, in one Contains query, and stores each
        /// result under its Email. When every email is cached, no query runs.
        /// </summary>
        private async Task GetUsersAsync(IEnumerable<string> emails)
        {
            string[] emailsRequired = emails
                .Where(x => !users.TryGetValue(x, out _))
                .ToArray();

            if (emailsRequired.Length != 0)
            {
                using var serviceScopeUser = ServiceProvider.CreateScope();

                (await GetUserGenericService(serviceScopeUser)
                    .Get()
                    .Where(x => emailsRequired.Contains(x.Email))
                    .ToCollectionAsync())
                    .ForEach(x => users[x.Email] = x);
            }
        }

        private void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// The service lives in the caller's scope, so it must not be used after that scope's using
        /// block ends.
        /// </summary>
        private BrinotroCore.Services.IGenericService<DailyHIPFiscalMeteringReport> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider
                               .GetRequiredService<BrinotroCore.Services.IUnitGenericService<DailyHIPFiscalMeteringReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        private ValueTask OpenInNewTabAsync(DailyHIPFiscalMeteringReport data)
        {
            // Calls the browser's window.open to show the report page for this date, formatted
            // yyyy-MM-dd, in a new tab.
            return JSRuntime.InvokeVoidAsync("open", $"./Operation/HIPFiscalReport/{data.Date:yyyy-MM-dd}", "_blank");
        }

        private Task ShowDialogAsync(DailyHIPFiscalMeteringReport data)
        {
            return ShowDialogAsync(data.Date);
        }

        /// <summary>
        /// ReportDate is set while the dialog is open and cleared when it closes. The latest
        /// revision for the date is passed to the view even when none is found and it is null.
        /// Awaiting OpenAsync blocks until the dialog closes, and the reload afterwards shows any
        /// changes made in the view.
        /// </summary>
        private async Task ShowDialogAsync(Date date)
        {
            try
            {
                ReportDate = date;

                using var serviceScope = ServiceProvider.CreateScope();

                var data = await GetGenericService(serviceScope)
                        .Get()
                        .Where(x => x.IsLatest)
                        .Where(x => x.Date == date)
                        .FirstOrDefaultAsync();

                _ = await DialogService.OpenAsync<HIPFiscalReportView>(
                    date.ToString(),
                    new Dictionary<string, object>()
                    {
                        { nameof(HIPFiscalReportView.Data), data },
                    },
                    options: Constant.FullScreenDialogOptions
                );

                ReportDate = null;

                await ReloadAsync();
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        private Task DownloadWithLoadingAsync(DailyHIPFiscalMeteringReport report)
        {
            // DownloadAsync starts at once. Its task is handed to the LoadingMessage dialog, and
            // the returned task finishes when that dialog closes.
            var task = DownloadAsync(report);

            return DialogService.OpenAsync<LoadingMessage>(
                title: string.Empty,
                parameters: new Dictionary<string, object>()
                {
                    { nameof(LoadingMessage.Message), "Generating report. Please wait..." },
                    { nameof(LoadingMessage.Task), task }
                },
                options: Constant.LoadingDialogOptions
            );
        }

        private async Task DownloadAsync(DailyHIPFiscalMeteringReport report)
        {
            // This check sits outside the try, so the exception is not sent to the notification
            // service. Instead it faults the task handed to the loading dialog.
            if (report.Approval is null)
            {
                throw new InvalidOperationException("Report never approved before.");
            }

            try
            {
                using var serviceScope = ServiceProvider.CreateScope();

                var service = serviceScope.ServiceProvider
                                          .GetRequiredService<IReportService>();

                // An empty reference id means the file is not ready. The exception is created
                // first and rethrown only after ReloadAsync, so the list refreshes to show the
                // current state and the outer catch then shows the message.
                if (report.Approval.ReportReferenceId == Guid.Empty)
                {
                    string errMsg = "Report generation in progress.";

                    Exception? err = null;

                    try
                    {
                        throw new InvalidOperationException(errMsg);
                    }
                    catch (Exception ex)
                    {
                        err = ex;
                    }

                    await ReloadAsync();

                    if (err is not null)
                    {
                        throw err;
                    }
                }

                var stream = await service.DownloadReportAsync(report.Approval.ReportReferenceId);

                // A null stream ends the call with no download and no message.
                if (stream is null)
                {
                    return;
                }

                // The reference lets the page's downloadFileFromStream function read the stream,
                // saved under the approval's file name. The reference is disposed after the
                // interop call completes.
                using var streamRef = new DotNetStreamReference(stream);
                await JSRuntime.InvokeVoidAsync("downloadFileFromStream", report.Approval.FileName, streamRef);
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }

        /// <summary>
        /// Resolves the user service under the user unit of work, not the report database's unit of
        /// work.
        /// </summary>
        private BrinotroCore.Services.IGenericService<UserProto> GetUserGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider
                               .GetRequiredService<BrinotroCore.Services.IUnitGenericService<UserProto, IUserUnitOfWork>>();
        }

        private string GetAvatarName(string name)
        {
            // Null or empty names get "NA" instead of going to UserService.
            if (string.IsNullOrEmpty(name))
            {
                return "NA";
            }

            return UserService.GetAvatarName(name);
        }

        /// <summary>
        /// Fallback order: an empty email gives the base-300 color, and a cached user with a
        /// personal color gets that color. A cached user without one, or an uncached email, gets
        /// blue-500.
        /// </summary>
        private string GetAvatarColor(string? email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return "var(--color-base-300)";
            }

            if (users.TryGetValue(email, out var user))
            {
                return user?.UserPersonalization?.AvatarColor ?? "var(--color-blue-500)";
            }

            return "var(--color-blue-500)";
        }

        private string GetAvatarIcon(string? email)
        {
            // A relative path "avatar\{id}.png" is returned only for a cached user whose AvatarId
            // is positive; every other case returns an empty string.
            if (!string.IsNullOrEmpty(email) && users.TryGetValue(email, out var user))
            {
                if (user is null || !(user?.UserPersonalization?.AvatarId > 0))
                {
                    return string.Empty;
                }

                return $"avatar\\{user?.UserPersonalization?.AvatarId}.png";
            }

            return string.Empty;
        }

        private async Task ShowAuditTrailAsync(DailyHIPFiscalMeteringReport report)
        {
            // Shows the audit trail rows for this report's Id, with the table name given as
            // "DailyHIPFiscalMeteringReport".
            await DialogService.OpenAsync<AuditTrailTable>(
                $"HIP Metering Report : {report.Date:d}",
                new Dictionary<string, object>()
                {
                    { nameof(AuditTrailTable.Id), report.Id },
                    { nameof(AuditTrailTable.TableName), nameof(DailyHIPFiscalMeteringReport) }
                },
                new DialogOptions()
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                }
);
        }
    }
}
