/*
 * Lets a user view and edit the list of email addresses kept in one stored recipient record for
 * the daily production operation report. On initialization the component checks an Administration
 * read/write permission, loads the first stored record (or starts a new one) and wraps each stored
 * email in a Recipient so the Radzen grid can edit it. Edits and inserts go through the grid's
 * single-row edit mode, and saving or deleting one row writes the whole current list back into the
 * record. The email editor is a virtualized dropdown filled page by page from a user query sent
 * through the mediator. itemToInsert and itemToUpdate track the row being edited; cancel, update,
 * delete and grid sort, page or filter events clear them.
 */
using Brinotro.Core.Domain.Results;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Brinotro.Core.Domain.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using OpenAPI.UserService;
using Radzen;
using Radzen.Blazor;
using System.Text.Json;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;
using User = UserODataService.Brinotro.Service.User.Domain.Users.User;
using AntDesign;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProductionOperationReports
{
    /// <summary>
    /// The render tree is built by hand in BuildRenderTree rather than from markup, so every frame
    /// carries a fixed sequence number.
    /// </summary>
    public class RecipientDataGrid : ComponentBase
    {
        [Inject]
        IUserService UserService { get; set; } = null!;

        [Inject]
        IUserServiceClient UserServiceClient { get; set; } = null!;

        [Inject]
        IGlobalDataSource GlobalDataSource { get; set; } = null!;

        /// <summary>
        /// Each data operation creates its own scope from this provider, and services resolved from
        /// that scope are disposed when the method that created it returns.
        /// </summary>
        [Inject]
        IServiceProvider ServiceProvider { get; set; } = null!;

        [Inject]
        IStringLocalizer<Resource> stringLocalizer { get; set; } = null!;

        [Inject]
        BrinotroNotificationService BrinotroNotificationService { get; set; } = null!;

        [Inject]
        DialogService DialogService { get; set; } = null!;

        [Inject]
        ConfirmService ConfirmService { get; set; } = null!;

        [Inject]
        private IScopedMediator Mediator { get; set; } = null!;

        /// <summary>
        /// Starts as true and is replaced by the permission check's result in OnInitializedAsync;
        /// it gates the Add button, the action column, the delete buttons and whether the email
        /// dropdown is enabled.
        /// </summary>
        bool isUserHavePermission = true;
   
        /// <summary>
        /// The single stored recipient record; an Id of zero or less makes SaveRow and DeleteRow
        /// call InsertAsync instead of UpdateAsync.
        /// </summary>
        CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports.DailyProductionOperationsReportRecipient data = null!;
        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is null until the grid has
        /// rendered once.
        /// </summary>
        private RadzenDataGrid<Recipient> recipientsGrid = null!;
        /// <summary>
        /// The new row currently in insert mode; while it or itemToUpdate is set, the Add Recipient
        /// button is disabled.
        /// </summary>
        private Recipient itemToInsert = null!;
        private Recipient? itemToUpdate = null;
        /// <summary>
        /// JSON snapshot of a row taken when editing starts; the dropdown writes edits straight
        /// into the row object, so CancelEdit needs this copy to restore Email.
        /// </summary>
        private string? itemBeforeString = null!;
        private System.Collections.Generic.IList<string> selectedItems = null!;

        /// <summary>
        /// Emails of the current page of users offered by the dropdown; each LoadData call replaces
        /// the list.
        /// </summary>
        private System.Collections.Generic.ICollection<string> ApproverOptionList = null!;
        private int approversCount;
        protected bool isLoading = false;

        /// <summary>
        /// Data source of the grid; each element wraps one email of data.RecipientEmails, and
        /// saving projects Email back out in the same order.
        /// </summary>
        private System.Collections.ObjectModel.Collection<Recipient> Recipients = null!;

        /// <summary>
        /// Bound to the grid's Sort, Page and Filter events so a re-ordered or re-paged grid
        /// enables the Add button again; itemBeforeString is left as it is.
        /// </summary>
        private void Reset()
        {
            itemToInsert = null!;
            itemToUpdate = null;
        }

        protected override async Task OnInitializedAsync()
        {
            // Asks for both read and write on Administration; the result decides whether editing
            // controls are rendered.
            var hasAccess = await UserService.CheckHasPermissionAsync(null!, new Permission { Name = "Administration", HasReadPermissoin = true, HasWritePermission = true});
            isUserHavePermission = hasAccess;

            using var serviceScope = ServiceProvider.CreateScope();

            // Only the first record is read; when none exists an empty record is used, and the
            // first save inserts it.
            var stored = await GetCDSGenericService(serviceScope).Get().FirstOrDefaultAsync();
            data = stored ?? new CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductionOperationsReports.DailyProductionOperationsReportRecipient() ;
            Recipients = new(data.RecipientEmails.Select(x => new Recipient { Email = x}).ToList());
        }

        bool AllowToEdit()
        {
            return isUserHavePermission;
        }

        /// <summary>
        /// The snapshot is taken before the grid enters edit mode so that CancelEdit can put the
        /// original Email back.
        /// </summary>
        async Task EditRow(Recipient item)
        {
            itemToUpdate = item;
            itemBeforeString = JsonSerializer.Serialize(item);
            await recipientsGrid.EditRow(item);
        }

        /// <summary>
        /// Handler for the grid's RowUpdate on an existing row; the change is accepted, so the
        /// tracking fields and the snapshot are cleared.
        /// </summary>
        async void OnUpdateRow(Recipient item)
        {
            // Reset item to insert in case of insert
            if (item == itemToInsert)
            {
                itemToInsert = null!;
            }

            itemToUpdate = null;
            itemBeforeString = null;

            await recipientsGrid.Reload();
        }

        /// <summary>
        /// UpdateRow makes the grid raise RowCreate for an inserted row (OnCreateRow then adds it
        /// to Recipients) or RowUpdate for an existing one, so Recipients holds the edited list
        /// only after this call and the write must follow it.
        /// </summary>
        async Task SaveRow(Recipient item)
        {
            await recipientsGrid.UpdateRow(item);
            await recipientsGrid.Reload();
            using var serviceScope = ServiceProvider.CreateScope();
            var service = GetCDSGenericService(serviceScope);

            if (data.Id <= 0)
            {
                data.RecipientEmails = new System.Collections.ObjectModel.Collection<string>(Recipients.Select(x => x.Email).ToList());
                await service.InsertAsync(data);
            }
            else
            {
                data.RecipientEmails = new System.Collections.ObjectModel.Collection<string>(Recipients.Select(x => x.Email).ToList());
                await service.UpdateAsync(data, data.Id);
            }

            BrinotroNotificationService.NotifyInfo("Data updated.");

        }

        /// <summary>
        /// Also called by OnCreateRow to leave insert mode once the new row is in Recipients; for
        /// an inserted row itemBeforeString is null, so nothing is restored.
        /// </summary>
        void CancelEdit(Recipient item)
        {
            if (item == itemToInsert)
            {
                itemToInsert = null!;
            }

            itemToUpdate = null;

            if (itemBeforeString != null)
            {
                // The deserialized copy is only a value source: its Email is copied into the
                // existing object, so the same instance stays in Recipients and in the grid.
                var itemBefore = JsonSerializer.Deserialize<Recipient>(itemBeforeString);

                if (itemBefore != null)
                {
                    UpdateItem(item, itemBefore);
                }
            }

            itemBeforeString = null;

            recipientsGrid.CancelEditRow(item);
        }

        /// <summary>
        /// Copies only Email, the one property of Recipient; a new property needs adding here or
        /// cancel will not restore it.
        /// </summary>
        private void UpdateItem(Recipient target, Recipient source)
        {
            target.Email = source.Email;
        }


        /// <summary>
        /// Clears the tracking fields first so the Add button is enabled again whichever branch
        /// runs.
        /// </summary>
        async Task DeleteRow(Recipient item)
        {
            if (item == itemToInsert)
            {
                itemToInsert = null!;
            }

            if (item == itemToUpdate)
            {
                itemToUpdate = null!;
            }

            // A row missing from Recipients is an insert row that was never created; it only
            // leaves edit mode and nothing is written.
            if (Recipients.Contains(item))
            {
                Recipients.Remove(item);
                await recipientsGrid.Reload();
                using var serviceScope = ServiceProvider.CreateScope();
                var service = GetCDSGenericService(serviceScope);

                // Same write as in SaveRow: the remaining emails replace RecipientEmails, by
                // insert when the record has no positive Id and by update otherwise.
                if (data.Id <= 0)
                {
                    data.RecipientEmails = new System.Collections.ObjectModel.Collection<string>(Recipients.Select(x => x.Email).ToList());
                    await service.InsertAsync(data);
                }
                else
                {
                    data.RecipientEmails = new System.Collections.ObjectModel.Collection<string>(Recipients.Select(x => x.Email).ToList());
                    await service.UpdateAsync(data, data.Id);
                }

                BrinotroNotificationService.NotifyInfo("Data updated.");
            }
            else
            {
                recipientsGrid.CancelEditRow(item);
                await recipientsGrid.Reload();
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes each confirmed row that is in Recipients and only
        /// cancels edit mode for any that is not, then clears selectedItems and reloads the grid.
        /// </summary>
        async Task DeleteRow(System.Collections.Generic.IList<Recipient> items)
        {
            ConfirmResult? result = await ConfirmService.Show(
                "Are you sure?", "Delete selected items.", ConfirmButtons.YesNo, ConfirmIcon.Info);

            if (result == ConfirmResult.Yes)
            {
                foreach (var item in items)
                {
                    if (Recipients.Contains(item))
                    {
                        Recipients.Remove(item);
                    }
                    else
                    {
                        recipientsGrid.CancelEditRow(item);
                    }
                }

                selectedItems = null!;
                await recipientsGrid.Reload();
            }
        }

        /// <summary>
        /// The new row starts with an empty Email and no snapshot; the grid shows it in edit mode,
        /// but it joins Recipients only when RowCreate fires.
        /// </summary>
        async Task InsertRow()
        {
            itemToInsert = new Recipient { Email = string.Empty };
            itemBeforeString = null;
            await recipientsGrid.InsertRow(itemToInsert);
        }

        /// <summary>
        /// The row is added before CancelEdit so that it still appears through Data once the grid
        /// drops its temporary insert row.
        /// </summary>
        Task OnCreateRow(Recipient item)
        {
            Recipients.Add(item);
            StateHasChanged();
            CancelEdit(item);
            return recipientsGrid.Reload();
        }



        /// <summary>
        /// A missing Skip or Top becomes 0. For example, Skip 20 and Top 10 with filter "ann" ask
        /// for the 21st to 30th users matching "ann", and approversCount takes TotalCount, such as
        /// 57.
        /// </summary>
        async Task LoadApproversAsync(LoadDataArgs args)
        {
            try
            {
                // Three arguments bind to the name, skip and top overload, not the role overload.
                var approvers = await GetUsersAsync(args.Filter!, args.Skip.GetValueOrDefault(), args.Top.GetValueOrDefault());
                // The count is the full match count, not the size of the returned page, so
                // virtualization can reach the users past this page.
                approversCount = (int)((CountedCollection<User>)approvers).TotalCount.GetValueOrDefault();
                ApproverOptionList = approvers.Select(x => x.Email).ToList();
            }
            catch (Exception e)
            {
                BrinotroNotificationService.NotifyException(e);
            }

            // Runs after a failure as well, so the dropdown re-renders with the list it already
            // had.
            StateHasChanged();
        }

        /// <summary>
        /// Excludes users by comparing the integer value of their Status with that of the Deleted
        /// member of the notification template Status enum, matches role after ToUpper on both
        /// sides so "admin" matches "Admin", and sorts by Name descending; on an exception it
        /// notifies and returns null.
        /// </summary>
        private async Task<ICollection<User>> GetUsersAsync(string role)
        {
            try
            {
                using var serviceScope = ServiceProvider.CreateScope();
                return await GetGenericService(serviceScope).Get().Where(x => (int)x.Status != (int)UserNotificationService.Brinotro.Service.Notification.Domain.Notifications.Template.Status.Deleted).Where(x => x.Role.ToUpper() == role.ToUpper()).OrderByDescending(x => x.Name).ToCollectionAsync();

            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }

            return await Task.FromResult<ICollection<User>>(null!);
        }

        /// <summary>
        /// Passes filter, skip and top to GetUsersQuery through the mediator and returns
        /// result.Data, which LoadApproversAsync casts to CountedCollection&lt;User&gt; to read the
        /// total; on an exception it notifies and returns null.
        /// </summary>
        private async Task<ICollection<User>> GetUsersAsync(string name, int skip = 0, int top = 10)
        {
            try
            {
                var result = await Mediator.SendAsync(new GetUsersQuery
                {
                    Filter = name,
                    Skip = skip,
                    Top = top
                });

                return result.Data;
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }

            return null!;
        }

        /// <summary>
        /// The service belongs to the caller's scope, so it must not be used after that scope is
        /// disposed.
        /// </summary>
        private Brinotro.Core.Domain.Services.IGenericService<User> GetGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<User, IUserUnitOfWork>>();
        }

        /// <summary>
        /// Resolves the service that stores recipient records from the caller's scope; the same
        /// lifetime rule applies.
        /// </summary>
        private Brinotro.Core.Domain.Services.IGenericService<DailyProductionOperationsReportRecipient> GetCDSGenericService(IServiceScope serviceScope)
        {
            return serviceScope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<DailyProductionOperationsReportRecipient, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        /// <summary>
        /// Sequence numbers stay fixed for each source position so Blazor's diff can match frames
        /// between renders; any new frame needs its own unused number.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container py-4");
            builder.OpenComponent<AntDesign.Card>(2);
            builder.AddComponentParameter(3, "Title", "Daily Production Operation Report Recipients");
            builder.AddAttribute(4, "TitleTemplate", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenComponent<AntDesign.Icon>(5);
                titleBuilder.AddComponentParameter(6, "Type", "inbox");
                titleBuilder.AddComponentParameter(7, "Theme", "outline");
                titleBuilder.AddComponentParameter(8, "Class", "top-row-icon");
                titleBuilder.CloseComponent();
                titleBuilder.AddMarkupContent(9, "\n            ");
                titleBuilder.AddMarkupContent(10, "<span class=\"mb-0 title\">Daily Production Operation Report Recipients</span>");
            }));
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(cardBuilder =>
            {
                if (isUserHavePermission)
                {
                    cardBuilder.OpenComponent<RadzenButton>(12);
                    cardBuilder.AddComponentParameter(13, "ButtonStyle", Radzen.ButtonStyle.Success);
                    cardBuilder.AddComponentParameter(14, "Icon", "add_circle_outline");
                    cardBuilder.AddComponentParameter(15, "Text", "Add Recipient");
                    cardBuilder.AddComponentParameter(16, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, InsertRow));
                    // Single edit mode allows one row in edit at a time, so adding is blocked
                    // while a row is inserted or edited.
                    cardBuilder.AddComponentParameter(17, "Disabled", itemToInsert != null || itemToUpdate != null);
                    cardBuilder.CloseComponent();
                }

                cardBuilder.OpenComponent<RadzenDataGrid<Recipient>>(18);
                cardBuilder.AddComponentParameter(19, "class", "mt-2");
                cardBuilder.AddComponentParameter(20, "AllowAlternatingRows", false);
                cardBuilder.AddComponentParameter(21, "EditMode", Radzen.DataGridEditMode.Single);
                cardBuilder.AddComponentParameter(22, "Data", (IEnumerable<Recipient>)Recipients);
                cardBuilder.AddComponentParameter(23, "RowUpdate", EventCallback.Factory.Create<Recipient>(this, OnUpdateRow));
                cardBuilder.AddComponentParameter(24, "RowCreate", EventCallback.Factory.Create<Recipient>(this, OnCreateRow));
                // Sort, Page and Filter all call Reset.
                cardBuilder.AddComponentParameter(25, "Sort", EventCallback.Factory.Create<DataGridColumnSortEventArgs<Recipient>>(this, Reset));
                cardBuilder.AddComponentParameter(26, "Page", EventCallback.Factory.Create<PagerEventArgs>(this, Reset));
                cardBuilder.AddComponentParameter(27, "Filter", EventCallback.Factory.Create<DataGridColumnFilterEventArgs<Recipient>>(this, Reset));
                cardBuilder.AddAttribute(28, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
                {
                    emptyBuilder.OpenComponent<AntDesign.Empty>(29);
                    emptyBuilder.AddComponentParameter(30, "Simple", true);
                    emptyBuilder.CloseComponent();
                }));
                cardBuilder.AddAttribute(31, "Columns", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<RadzenDataGridColumn<Recipient>>(32);
                    columnsBuilder.AddComponentParameter(33, "Title", "Recipient Email");
                    columnsBuilder.AddComponentParameter(34, "Width", "200px");
                    columnsBuilder.AddAttribute(35, "Template", (RenderFragment<Recipient>)(item => cellBuilder =>
                    {
                        cellBuilder.AddContent(36, item.Email);
                    }));
                    columnsBuilder.AddAttribute(37, "EditTemplate", (RenderFragment<Recipient>)(item => cellBuilder =>
                    {
                        // Count is the full match total so virtualization can size the list, and
                        // LoadData fetches pages through LoadApproversAsync.
                        cellBuilder.OpenComponent<RadzenDropDown<string>>(38);
                        cellBuilder.AddComponentParameter(39, "AllowFiltering", true);
                        cellBuilder.AddComponentParameter(40, "AllowVirtualization", true);
                        cellBuilder.AddComponentParameter(41, "Count", approversCount);
                        cellBuilder.AddComponentParameter(42, "Data", (System.Collections.IEnumerable)ApproverOptionList);
                        cellBuilder.AddComponentParameter(43, "Disabled", !isUserHavePermission);
                        cellBuilder.AddComponentParameter(44, "Placeholder", "Select email...");
                        cellBuilder.AddComponentParameter(45, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadApproversAsync));
                        cellBuilder.AddComponentParameter(46, "Value", item.Email);
                        // Writes the chosen email straight into the row object, which is why
                        // EditRow keeps a JSON snapshot.
                        cellBuilder.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, value => item.Email = value));
                        cellBuilder.AddComponentParameter(48, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => item.Email));
                        cellBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();

                    // The action column exists only when AllowToEdit is true; the delete buttons
                    // inside check the same flag again.
                    if (AllowToEdit())
                    {
                        columnsBuilder.OpenComponent<RadzenDataGridColumn<Recipient>>(49);
                        columnsBuilder.AddComponentParameter(50, "Filterable", false);
                        columnsBuilder.AddComponentParameter(51, "Sortable", false);
                        columnsBuilder.AddComponentParameter(52, "TextAlign", Radzen.TextAlign.Right);
                        columnsBuilder.AddComponentParameter(53, "Width", "156px");
                        columnsBuilder.AddAttribute(54, "Template", (RenderFragment<Recipient>)(item => cellBuilder =>
                        {
                            cellBuilder.OpenElement(55, "div");
                            cellBuilder.AddAttribute(56, "class", "flex flex-wrap items-center justify-end gap-x-1");
                            cellBuilder.OpenComponent<RadzenButton>(57);
                            cellBuilder.AddComponentParameter(58, "Icon", "edit");
                            cellBuilder.AddComponentParameter(59, "ButtonStyle", Radzen.ButtonStyle.Light);
                            cellBuilder.AddComponentParameter(60, "Variant", Radzen.Variant.Flat);
                            cellBuilder.AddComponentParameter(61, "Size", Radzen.ButtonSize.Medium);
                            cellBuilder.AddComponentParameter(62, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => EditRow(item)));
                            // Stops the click from also reaching the grid row under the button.
                            cellBuilder.AddEventStopPropagationAttribute(63, "onclick", true);
                            cellBuilder.CloseComponent();

                            if (isUserHavePermission)
                            {
                                cellBuilder.OpenComponent<RadzenButton>(64);
                                cellBuilder.AddComponentParameter(65, "ButtonStyle", Radzen.ButtonStyle.Danger);
                                cellBuilder.AddComponentParameter(66, "Icon", "delete");
                                cellBuilder.AddComponentParameter(67, "Variant", Radzen.Variant.Flat);
                                cellBuilder.AddComponentParameter(68, "Shade", Radzen.Shade.Default);
                                cellBuilder.AddComponentParameter(69, "Size", Radzen.ButtonSize.Medium);
                                cellBuilder.AddComponentParameter(70, "Class", "mx-1");
                                cellBuilder.AddComponentParameter(71, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => DeleteRow(item)));
                                cellBuilder.AddEventStopPropagationAttribute(72, "onclick", true);
                                cellBuilder.CloseComponent();
                            }

                            cellBuilder.CloseElement();
                        }));
                        columnsBuilder.AddAttribute(73, "EditTemplate", (RenderFragment<Recipient>)(item => cellBuilder =>
                        {
                            cellBuilder.OpenElement(74, "div");
                            cellBuilder.AddAttribute(75, "class", "flex flex-wrap items-center justify-end gap-x-1");
                            cellBuilder.OpenComponent<RadzenButton>(76);
                            cellBuilder.AddComponentParameter(77, "Icon", "check");
                            cellBuilder.AddComponentParameter(78, "ButtonStyle", Radzen.ButtonStyle.Success);
                            cellBuilder.AddComponentParameter(79, "Variant", Radzen.Variant.Flat);
                            cellBuilder.AddComponentParameter(80, "Size", Radzen.ButtonSize.Medium);
                            // The check button runs SaveRow, which finishes the grid edit and
                            // writes the record.
                            cellBuilder.AddComponentParameter(81, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => SaveRow(item)));
                            cellBuilder.CloseComponent();
                            cellBuilder.AddMarkupContent(82, "\n                                        ");
                            cellBuilder.OpenComponent<RadzenButton>(83);
                            cellBuilder.AddComponentParameter(84, "Icon", "close");
                            cellBuilder.AddComponentParameter(85, "ButtonStyle", Radzen.ButtonStyle.Light);
                            cellBuilder.AddComponentParameter(86, "Variant", Radzen.Variant.Flat);
                            cellBuilder.AddComponentParameter(87, "Size", Radzen.ButtonSize.Medium);
                            cellBuilder.AddComponentParameter(88, "Class", "mx-1");
                            cellBuilder.AddComponentParameter(89, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => CancelEdit(item)));
                            cellBuilder.CloseComponent();

                            if (isUserHavePermission)
                            {
                                cellBuilder.OpenComponent<RadzenButton>(90);
                                cellBuilder.AddComponentParameter(91, "ButtonStyle", Radzen.ButtonStyle.Danger);
                                cellBuilder.AddComponentParameter(92, "Icon", "delete");
                                cellBuilder.AddComponentParameter(93, "Variant", Radzen.Variant.Flat);
                                cellBuilder.AddComponentParameter(94, "Shade", Radzen.Shade.Default);
                                cellBuilder.AddComponentParameter(95, "Size", Radzen.ButtonSize.Medium);
                                cellBuilder.AddComponentParameter(96, "Class", "mx-1");
                                cellBuilder.AddComponentParameter(97, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => DeleteRow(item)));
                                cellBuilder.CloseComponent();
                            }

                            cellBuilder.CloseElement();
                        }));
                        columnsBuilder.CloseComponent();
                    }
                }));
                // Runs on each render and keeps recipientsGrid pointing at the rendered grid.
                cardBuilder.AddComponentReferenceCapture(98, value => recipientsGrid = (RadzenDataGrid<Recipient>)value);
                cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// A reference type wrapping one email so the grid can edit it in place and a row can be
        /// serialized as a snapshot.
        /// </summary>
        public class Recipient
        {
            public string Email { get; set; } = null!;
        }
    }
}
