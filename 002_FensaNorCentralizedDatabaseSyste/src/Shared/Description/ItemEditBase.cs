/*
 * Shared behaviour for inline editors that change one field of an entity in a daily report, with
 * IsDPOR choosing which report type counts. Editing starts only when the component allows it, the
 * report is not closed and the user holds read and write permission for that report's feature.
 * Saving uses a generic service from a fresh DI scope to update or insert the item, then refreshes
 * the daily grid and shows a notification; a concurrency error reloads the item first. The
 * isEditing flag is cleared after every save attempt or when the mouse leaves.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Brinotro.Core.Domain.Services;
using Brinotro.Core.Infrastructure.OData.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description
{
    public abstract class ItemEditBase<TItem> : ComponentBase
        where TItem : class, IEntity
    {
        /// <summary>
        /// Virtual so a derived editor can turn editing off; CanEditAsync combines it with the
        /// report-status check rather than letting it replace that check.
        /// </summary>
        public virtual bool IsEditable { get; set; } = true;

        [Parameter]
        public bool IsRequired { get; set; }

        [Parameter]
        public bool IsDPOR { get; set; }

        [Parameter]
        public TItem Item { get; set; }

        [Parameter]
        public long ItemId { get; set; }

        [Inject]
        protected IServiceProvider ServiceProvider { get; set; }

        [Inject]
        protected BrinotroNotificationService BrinotroNotificationService { get; set; }

        [Inject]
        protected IUserService UserService { get; set; }

        [Inject]
        protected IGlobalDataSource GlobalDataSource { get; set; }

        /// <summary>
        /// When the data source or its view is null, the comparison becomes null != Closed, which
        /// is true, so the field counts as editable.
        /// </summary>
        protected bool isEditable 
        {
            get
            {
                if (IsDPOR is false)
                {
                    return GlobalDataSource?.CombinedDailyReportView?.Status != CombinedDailyReportStatus.Closed;
                }
                else
                {
                    return GlobalDataSource?.DailyProductionOperationReportView?.Status != DailyProductionOperationsReportStatus.Closed;
                }
            }
        }

        /// <summary>
        /// Permission name checked in CanEditAsync; it follows the same IsDPOR switch as
        /// isEditable, so status and permission concern the same report type.
        /// </summary>
        protected string featurePermission 
        {
            get
            {
                if (IsDPOR is false)
                {
                    return "CombinedDailyReport";
                }
                else
                {
                    return "DailyProductionOperationReport";
                }
            }
        }

        protected bool isEditing = false;

        /// <summary>
        /// Only a concurrency error triggers a reload; any other exception passes through untouched
        /// and is still reported by the caller. The scope is disposed on return, so the service
        /// must not be kept.
        /// </summary>
        protected async Task HandleInvalidTokenAsync(Exception ex)
        {
            if (ex is BrinotroODataException brinotroODataException)
            {
                if (brinotroODataException.BrinotroProblemDetails.ErrorCode == Brinotro.Core.Domain.ErrorCodes.BrinotroErrorCode.Concurrency)
                {
                    using var scope = ServiceProvider.CreateScope();
                    var genericService = GetGenericService(scope);
                    await Item.GetLatestAsync(genericService);

                    await GlobalDataSource.InvokeDailyDataGridDataChanged();
                }
            }
        }

        protected IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        protected void MouseLeave()
        {
            isEditing = false;
            StateHasChanged();
        }

        protected async Task StartEdit()
        {
            isEditing = await CanEditAsync();
            StateHasChanged();
        }

        protected async Task StopEditAsync()
        {
            try
            {
                using var scope = ServiceProvider.CreateScope();
                var genericService = GetGenericService(scope);

                // An Id of zero or less marks an item not yet stored, so it is inserted; a
                // positive Id is updated and the returned entity copied back into Item.
                if (Item.Id > 0)
                {
                    var result = await genericService.UpdateAsync(Item, Item.Id);
                    Item.CopyFrom(result);
                    await GlobalDataSource.InvokeDailyDataGridDataChanged();
                    BrinotroNotificationService.NotifyItemUpdated();
                }
                else
                {
                    await genericService.InsertAsync(Item);
                    await GlobalDataSource.InvokeDailyDataGridDataChanged();
                    BrinotroNotificationService.NotifyItemCreated();
                }
            }
            catch (Exception ex)
            {
                // The reload runs before the notification, so after a concurrency failure Item
                // already holds the latest stored values.
                await HandleInvalidTokenAsync(ex);
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                // Runs on success and failure alike, closing the editor even when saving failed.
                isEditing = false;
                StateHasChanged();
            }
        }

        protected string GetCanEditClass()
        {
            // A null class makes Blazor drop the attribute, so closed reports get no hover
            // styling; only report status is checked here, not IsEditable or permissions.
            return isEditable == false ? null : "cursor-pointer hover:bg-base-200/50 rounded transition-colors";
        }

        private async Task<bool> CanEditAsync()
        {
            // The permission lookup is skipped when either flag already forbids editing; for
            // example, an open report with IsEditable false returns false without calling
            // UserService.
            var isEditable = IsEditable && this.isEditable;
            if (isEditable == true)
            {
                isEditable = await UserService.CheckHasPermissionAsync(
                    user: null!,
                    new Permission
                    {
                        Name = featurePermission,
                        HasReadPermissoin = true,
                        HasWritePermission = true
                    });
            }

            return isEditable;
        }
    }
}
