/*
 * Shows and edits the list of e-mail recipients kept on the one Recipient record of type
 * CDRReport, through a Radzen data grid built by hand in BuildRenderTree. OnInitializedAsync
 * checks the Administration permission, loads that record or creates an unsaved one, and turns its
 * RecipientEmails into grid rows. Edits change the row objects in place, so EditRow keeps a JSON
 * snapshot that CancelEdit uses to roll the Email back. SaveRow and the single-row DeleteRow write
 * the whole row list back as RecipientEmails, inserting the record when its Id is not yet positive
 * and updating it otherwise. The edit dropdown pages through users on demand via
 * LoadApproversAsync.
 */
using System;
using Brinotro.Core.Domain.Results;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Text.Json;
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using System.Linq;
using System.Threading.Tasks;

using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using FensaNor.CentralizedDatabaseSystem.Notifications;

using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

using UserODataService.Brinotro.Service.User.Domain.Roles;
using OpenAPI.UserService;
using UserODataService.Brinotro.Service.User.Domain.Users;
using User = UserODataService.Brinotro.Service.User.Domain.Users.User;
using UserStatus = UserODataService.Brinotro.Service.User.Domain.Users.UserStatus;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Recipients;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CombinedDailyReports;

/// <summary>
/// Blazor component with no markup file; the grid, buttons and columns come from the render methods
/// below, and every handler works on the shared fields in the Fields region.
/// </summary>
public class RecipientDataGrid : ComponentBase
{
    #region Services
    [Inject]
    private IUserService UserService { get; set; } = null!;
    [Inject]
    private IUserServiceClient UserServiceClient { get; set; } = null!;
    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; } = null!;
    [Inject]
    private IServiceProvider ServiceProvider { get; set; } = null!;
    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; } = null!;
    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = null!;
    [Inject]
    private DialogService DialogService { get; set; } = null!;
    [Inject]
    private ConfirmService ConfirmService { get; set; } = null!;
    [Inject]
    private IScopedMediator Mediator { get; set; } = null!;
    #endregion

    #region Fields
    /// <summary>
    /// Starts true and is overwritten by the permission check in OnInitializedAsync; it decides
    /// whether the Add button, the action column and the delete buttons are rendered.
    /// </summary>
    private bool isUserHavePermission = true;

    /// <summary>
    /// Set by the reference capture in BuildCardContent, so it is only usable after the first
    /// render; every grid call below goes through it.
    /// </summary>
    RadzenDataGrid<RecipientData> recipientdatasGrid = null!;

    /// <summary>
    /// The row created by InsertRow that the grid has not yet raised RowCreate for; while set, the
    /// Add button is disabled.
    /// </summary>
    private RecipientData itemToInsert = null!;
    private RecipientData itemToUpdate = null!;
    /// <summary>
    /// JSON of the row as it was when EditRow started, read back by CancelEdit; null when no edit
    /// is open.
    /// </summary>
    private string itemBeforeString = null!;
    private IList<string> selectedItems = null!;

    /// <summary>
    /// Emails shown in the edit dropdown, null until its LoadData fires; approversCount is the
    /// total number of matches, not the size of this page.
    /// </summary>
    private ICollection<string> ApproverOptionList = null!;
    private int approversCount;

    protected bool isLoading = false;
    /// <summary>
    /// The grid's data and the only source for the persisted RecipientEmails; SaveRow and DeleteRow
    /// copy it in full on every write.
    /// </summary>
    private Collection<RecipientData> recipientDatas = null!;
    /// <summary>
    /// The single CDRReport Recipient record; an Id of zero or less means it has not been stored
    /// yet.
    /// </summary>
    private Recipient data = null!;

    /// <summary>
    /// Grid row wrapper around one email, so the grid can edit and track rows by reference.
    /// </summary>
    public class RecipientData
    {
        public string? Email { get; set; }
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Bound to the grid's Sort, Page and Filter events; forgetting the pending insert and edit
    /// rows re-enables the Add button after the grid changes view.
    /// </summary>
    private void Reset()
    {
        itemToInsert = null!;
        itemToUpdate = null!;
    }

    /// <summary>
    /// Needs both read and write on Administration; without it the user sees the list but no Add,
    /// edit or delete controls.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {

        var permission = new Permission
        {
            Name = "Administration",
            HasReadPermissoin = true,
            HasWritePermission = true
        };

        var hasPermission = await UserService.CheckHasPermissionAsync(permission: permission);
        isUserHavePermission = hasPermission;

        // The scope and the Recipient service resolved from it live only for this block; the
        // loaded entity stays in data after the scope is gone.
        using var serviceScope = ServiceProvider.CreateScope();
        {
            var stored = await GetRecipientGenericService(serviceScope).Get()
                .Where(x => x.RecipientType == RecipientType.CDRReport)
                .FirstOrDefaultAsync();

            // With no stored record a new one typed CDRReport is used, so the first save takes the
            // InsertAsync branch because its Id is not positive.
            data = stored ?? new()
            {
                RecipientType = RecipientType.CDRReport,
            };

            this.recipientDatas = new Collection<RecipientData>(
                data.RecipientEmails.Select(x => new RecipientData { Email = x }).ToList());
        }

    }

    private bool AllowToEdit()
    {
        return isUserHavePermission;
    }

    /// <summary>
    /// The snapshot is taken before the grid opens the row, because the dropdown's ValueChanged
    /// writes straight into item.Email and nothing else holds the old value.
    /// </summary>
    private async Task EditRow(RecipientData item)
    {
        itemToUpdate = item;
        itemBeforeString = JsonSerializer.Serialize(item);
        await recipientdatasGrid.EditRow(item);
    }

    /// <summary>
    /// RowUpdate handler raised by the grid from SaveRow's UpdateRow; clearing the trackers
    /// re-enables the Add button and drops the snapshot so a later CancelEdit will not roll back a
    /// saved value.
    /// </summary>
    private async void OnUpdateRow(RecipientData item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null!;
        }

        itemToUpdate = null!;
        itemBeforeString = null!;

        await recipientdatasGrid.Reload();
    }

    /// <summary>
    /// The grid is told to commit first, which raises RowCreate for a newly inserted row (adding it
    /// to recipientDatas) or RowUpdate otherwise, so the list is complete before it is written.
    /// </summary>
    private async Task SaveRow(RecipientData item)
    {
        await recipientdatasGrid.UpdateRow(item);

        await recipientdatasGrid.Reload();

        using var serviceScope = ServiceProvider.CreateScope();
        {
            var service = GetRecipientGenericService(serviceScope);

            // Both branches rebuild RecipientEmails from every row; an edit to one email therefore
            // rewrites the full list, e.g. rows a, b, c with b changed to d store a, d, c.
            if (data.Id <= 0)
            {
                data.RecipientEmails = new Collection<string>(recipientDatas.Select(x => x.Email!).ToList());
                await service.InsertAsync(data);
            }
            else
            {
                data.RecipientEmails = new Collection<string>(recipientDatas.Select(x => x.Email!).ToList());
                await service.UpdateAsync(data, data.Id);
            }
            BrinotroNotificationService.NotifyInfo("Data updated.");
        }
    }

    /// <summary>
    /// Also called from OnCreateRow just after a new row is added; OnUpdateRow has dropped the
    /// snapshot of an earlier saved edit, so the new row keeps its Email.
    /// </summary>
    private void CancelEdit(RecipientData item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null!;
        }

        itemToUpdate = null!;

        // When the snapshot exists, its Email is copied back onto the live row object, undoing
        // what the dropdown wrote; with no snapshot the row keeps its current value.
        if (itemBeforeString != null)
        {
            var itemBefore = JsonSerializer.Deserialize<RecipientData>(itemBeforeString);
            if (itemBefore != null)
            {
                UpdateItem(item, itemBefore);
            }
        }

        itemBeforeString = null!;

        // Leaves edit mode on the grid; for a row that was never created the grid drops it from
        // its pending inserts.
        recipientdatasGrid.CancelEditRow(item);
    }

    /// <summary>
    /// Copies only Email, the one field RecipientData has; a new field would also need copying here
    /// for cancel to restore it.
    /// </summary>
    private void UpdateItem(RecipientData target, RecipientData source)
    {
        target.Email = source.Email;
    }

    /// <summary>
    /// Clears any pending insert or edit on this row first so the Add button is not left disabled
    /// by a deleted row.
    /// </summary>
    private async System.Threading.Tasks.Task DeleteRow(RecipientData item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null!;
        }

        if (item == itemToUpdate)
        {
            itemToUpdate = null!;
        }

        // A row found in recipientDatas was created before, so removing it is persisted at once
        // with the same insert-or-update rule as SaveRow.
        if (recipientDatas.Contains(item))
        {
            recipientDatas.Remove(item);
            await recipientdatasGrid.Reload();

            using var serviceScope = ServiceProvider.CreateScope();
            {
                var service = GetRecipientGenericService(serviceScope);

                if (data.Id <= 0)
                {
                    data.RecipientEmails = new Collection<string>(recipientDatas.Select(x => x.Email!).ToList());
                    await service.InsertAsync(data);
                }
                else
                {
                    data.RecipientEmails = new Collection<string>(recipientDatas.Select(x => x.Email!).ToList());
                    await service.UpdateAsync(data, data.Id);
                }
                BrinotroNotificationService.NotifyInfo("Data updated.");
            }
        }
        else
        {
            recipientdatasGrid.CancelEditRow(item);
            await recipientdatasGrid.Reload();
        }
    }

    /// <summary>
    /// Bulk delete behind an OK/Cancel confirmation; it changes only the in-memory rows and the
    /// grid, without writing RecipientEmails back.
    /// </summary>
    private async System.Threading.Tasks.Task DeleteRow(IList<RecipientData> items)
    {
        var result = await ConfirmService.Show(
            "Are you sure?",
            "Delete selected items.",
            ConfirmButtons.OKCancel,
            ConfirmIcon.Warning);

        if (result == ConfirmResult.Yes)
        {
            foreach (var x in items)
            {
                if (recipientDatas.Contains(x))
                {
                    recipientDatas.Remove(x);
                }
                else
                {
                    // Selected rows not in the list are pending inserts, so they are cancelled in
                    // the grid instead of removed.
                    recipientdatasGrid.CancelEditRow(x);
                }
            }

            selectedItems = null!;
            await recipientdatasGrid.Reload();
        }
    }

    /// <summary>
    /// The new row starts with an empty email and enters edit mode in the grid; it joins
    /// recipientDatas only when the grid raises RowCreate on save.
    /// </summary>
    private async Task InsertRow()
    {
        itemToInsert = new RecipientData()
        {
            Email = string.Empty
        };

        await recipientdatasGrid.InsertRow(itemToInsert);
    }

    /// <summary>
    /// RowCreate handler: the row is added to the data, then CancelEdit clears itemToInsert and
    /// closes the grid's edit state for it before the reload shows it as a normal row.
    /// </summary>
    private Task OnCreateRow(RecipientData item)
    {
        recipientDatas.Add(item);
        StateHasChanged();

        CancelEdit(item);

        return recipientdatasGrid.Reload();
    }

    /// <summary>
    /// Handles the dropdown's LoadData for filtering and virtual paging. The total count is every
    /// user the filter matches, so the dropdown can scroll past the returned page.
    /// </summary>
    private async Task LoadApproversAsync(LoadDataArgs args)
    {
        try
        {
            var users = await GetUsersAsync(args.Filter!, args.Skip!.GetValueOrDefault(), args.Top!.GetValueOrDefault());
            // Relies on the result being a CountedCollection carrying TotalCount; an exception
            // from the cast or the query is reported and the previous options stay.
            approversCount = (int)((CountedCollection<User>)users!).TotalCount.GetValueOrDefault();
            ApproverOptionList = users.Select(x => x.Email).ToList();
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }

        // LoadData is raised by the dropdown, so a re-render is requested to push the new Count
        // and Data into the edit template.
        StateHasChanged();
    }

    /// <summary>
    /// Returns active users (any status but BANNED) whose role matches case-insensitively through
    /// ToUpper on both sides, newest name first by descending order; on error it notifies and
    /// returns null.
    /// </summary>
    private async Task<ICollection<User>?> GetUsersAsync(string role)
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();
            {
                return await GetGenericService(serviceScope).Get()
                                                            .Where(x => x.Status != UserStatus.BANNED)
                                                            .Where(x => x.Role.ToUpper() == role.ToUpper())
                                                            .OrderByDescending(x => x.Name)
                                                            .ToCollectionAsync();
            }
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }
        return null;
    }

    /// <summary>
    /// Chosen by LoadApproversAsync because it passes two ints; the query goes through the scoped
    /// mediator, and any exception is notified and turned into a null result.
    /// </summary>
    private async Task<ICollection<User>?> GetUsersAsync(string name, int skip = 0, int top = 10)
    {
        try
        {
            return (await Mediator.SendAsync(new GetUsersQuery()
            {
                Filter = name,
                Skip = skip,
                Top = top
            })).Data;
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }
        return null;
    }

    /// <summary>
    /// Resolved from the caller's scope, so the service must not be used after that scope is
    /// disposed.
    /// </summary>
    private IGenericService<User> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<User, IUserUnitOfWork>>();
    }

    private IGenericService<Recipient> GetRecipientGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<Recipient, ICentralizedDatabaseSystemUnitOfWork>>();
    }
    #endregion

    #region Layout
    /// <summary>
    /// Sequence numbers are fixed per call site across all render methods, which Blazor's diff
    /// needs to match frames between renders; new frames need new unique numbers, not renumbering.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container py-4");

        builder.OpenComponent<AntDesign.Card>(2);
        builder.AddComponentParameter(3, "Title", "Combined Daily Report Recipients");
        builder.AddComponentParameter(4, "TitleTemplate", (RenderFragment)(title =>
        {
            title.OpenComponent<AntDesign.Icon>(5);
            title.AddComponentParameter(6, "Type", "inbox");
            title.AddComponentParameter(7, "Theme", "outline");
            title.AddComponentParameter(8, "Class", "top-row-icon");
            title.CloseComponent();
            title.AddMarkupContent(9, " ");
            title.AddMarkupContent(10, "<span class=\"mb-0 title\">Combined Daily Report Recipients</span>");
        }));
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// ChildContent of the card: the Add button and the grid wired to this component's handlers.
    /// </summary>
    private void BuildCardContent(RenderTreeBuilder content)
    {
        if (isUserHavePermission)
        {
            content.OpenComponent<RadzenButton>(12);
            content.AddComponentParameter(13, "ButtonStyle", Radzen.ButtonStyle.Success);
            content.AddComponentParameter(14, "Icon", "add_circle_outline");
            content.AddComponentParameter(15, "Text", "Add Recipient");
            content.AddComponentParameter(16, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, InsertRow));
            // Only one pending insert or edit tracked at a time; the button comes back once
            // OnUpdateRow, CancelEdit, DeleteRow or Reset clears both fields.
            content.AddComponentParameter(17, "Disabled", itemToInsert != null || itemToUpdate != null);
            content.CloseComponent();
        }

        content.OpenComponent<RadzenDataGrid<RecipientData>>(18);
        content.AddComponentParameter(19, "class", "mt-2");
        content.AddComponentParameter(20, "AllowAlternatingRows", false);
        // Multiple lets the grid hold several rows in edit mode, but the component only tracks one
        // row in itemToUpdate and one in itemToInsert.
        content.AddComponentParameter(21, "EditMode", Radzen.DataGridEditMode.Multiple);
        content.AddComponentParameter(22, "Data", (IEnumerable<RecipientData>)recipientDatas);
        content.AddComponentParameter(23, "RowUpdate", EventCallback.Factory.Create<RecipientData>(this, (Action<RecipientData>)OnUpdateRow));
        content.AddComponentParameter(24, "RowCreate", EventCallback.Factory.Create<RecipientData>(this, (Func<RecipientData, Task>)OnCreateRow));
        content.AddComponentParameter(25, "Sort", EventCallback.Factory.Create<DataGridColumnSortEventArgs<RecipientData>>(this, (Action)Reset));
        content.AddComponentParameter(26, "Page", EventCallback.Factory.Create<PagerEventArgs>(this, (Action)Reset));
        content.AddComponentParameter(27, "Filter", EventCallback.Factory.Create<DataGridColumnFilterEventArgs<RecipientData>>(this, (Action)Reset));
        content.AddComponentParameter(28, "EmptyTemplate", (RenderFragment)(empty =>
        {
            empty.OpenComponent<AntDesign.Empty>(29);
            empty.AddComponentParameter(30, "Simple", true);
            empty.CloseComponent();
        }));
        content.AddComponentParameter(31, "Columns", (RenderFragment)BuildColumns);
        // Assigns the grid field after render; handlers that call recipientdatasGrid depend on
        // this having run.
        content.AddComponentReferenceCapture(98, grid => recipientdatasGrid = (RadzenDataGrid<RecipientData>)grid);
        content.CloseComponent();
    }

    /// <summary>
    /// One email column plus, for users allowed to edit, an action column whose view and edit
    /// templates call the row handlers.
    /// </summary>
    private void BuildColumns(RenderTreeBuilder columns)
    {
        columns.OpenComponent<RadzenDataGridColumn<RecipientData>>(32);
        columns.AddComponentParameter(33, "Title", "Recipient Email");
        columns.AddComponentParameter(34, "Width", "200px");
        columns.AddComponentParameter(35, "Template", (RenderFragment<RecipientData>)(item => cell =>
        {
            cell.AddContent(36, item.Email);
        }));
        // The dropdown writes the chosen email directly onto the row object via ValueChanged,
        // which is why cancel needs the snapshot from EditRow.
        columns.AddComponentParameter(37, "EditTemplate", (RenderFragment<RecipientData>)(item => cell =>
        {
            cell.OpenComponent<RadzenDropDown<string>>(38);
            cell.AddComponentParameter(39, "AllowFiltering", true);
            cell.AddComponentParameter(40, "AllowVirtualization", true);
            // Count and Data come from the last LoadApproversAsync call and are shared by every
            // row in edit mode.
            cell.AddComponentParameter(41, "Count", approversCount);
            cell.AddComponentParameter(42, "Data", (System.Collections.IEnumerable)ApproverOptionList);
            cell.AddComponentParameter(43, "Disabled", !isUserHavePermission);
            cell.AddComponentParameter(44, "Placeholder", "Select email...");
            cell.AddComponentParameter(45, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadApproversAsync));
            cell.AddComponentParameter(46, "Value", item.Email);
            cell.AddComponentParameter(47, "ValueChanged", EventCallback.Factory.Create<string>(this, (Action<string>)(value => { item.Email = value; })));
            cell.AddComponentParameter(48, "ValueExpression", (Expression<Func<string>>)(() => item.Email!));
            cell.CloseComponent();
        }));
        columns.CloseComponent();

        // The action column is left out entirely without permission, so no row can enter edit mode
        // from the UI.
        if (AllowToEdit())
        {
            columns.OpenComponent<RadzenDataGridColumn<RecipientData>>(49);
            columns.AddComponentParameter(50, "Filterable", false);
            columns.AddComponentParameter(51, "Sortable", false);
            columns.AddComponentParameter(52, "TextAlign", Radzen.TextAlign.Right);
            columns.AddComponentParameter(53, "Width", "156px");
            columns.AddComponentParameter(54, "Template", (RenderFragment<RecipientData>)(item => cell =>
            {
                cell.OpenElement(55, "div");
                cell.AddAttribute(56, "class", "flex flex-wrap items-center justify-end gap-x-1");

                cell.OpenComponent<RadzenButton>(57);
                cell.AddComponentParameter(58, "Icon", "edit");
                cell.AddComponentParameter(59, "ButtonStyle", Radzen.ButtonStyle.Light);
                cell.AddComponentParameter(60, "Variant", Radzen.Variant.Flat);
                cell.AddComponentParameter(61, "Size", Radzen.ButtonSize.Medium);
                cell.AddComponentParameter(62, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, Task>)(args => EditRow(item))));
                // Stops the click reaching the grid row, so pressing a button does not also
                // trigger the row's own click handling.
                cell.AddEventStopPropagationAttribute(63, "onclick", true);
                cell.CloseComponent();

                // Same flag that gates the whole column, so inside it the delete button is shown
                // whenever the column is.
                if (isUserHavePermission)
                {
                    cell.OpenComponent<RadzenButton>(64);
                    cell.AddComponentParameter(65, "ButtonStyle", Radzen.ButtonStyle.Danger);
                    cell.AddComponentParameter(66, "Icon", "delete");
                    cell.AddComponentParameter(67, "Variant", Radzen.Variant.Flat);
                    cell.AddComponentParameter(68, "Shade", Radzen.Shade.Default);
                    cell.AddComponentParameter(69, "Size", Radzen.ButtonSize.Medium);
                    cell.AddComponentParameter(70, "Class", "my-1 ms-1");
                    cell.AddComponentParameter(71, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, Task>)(args => DeleteRow(item))));
                    cell.AddEventStopPropagationAttribute(72, "onclick", true);
                    cell.CloseComponent();
                }

                cell.CloseElement();
            }));
            // Buttons shown while a row is being edited: check saves, close cancels, delete
            // removes the row whether it was saved or still pending.
            columns.AddComponentParameter(73, "EditTemplate", (RenderFragment<RecipientData>)(item => cell =>
            {
                cell.OpenElement(74, "div");
                cell.AddAttribute(75, "class", "flex flex-wrap items-center justify-end gap-x-1");

                cell.OpenComponent<RadzenButton>(76);
                cell.AddComponentParameter(77, "Icon", "check");
                cell.AddComponentParameter(78, "ButtonStyle", Radzen.ButtonStyle.Success);
                cell.AddComponentParameter(79, "Variant", Radzen.Variant.Flat);
                cell.AddComponentParameter(80, "Size", Radzen.ButtonSize.Medium);
                // SaveRow commits and persists the whole list, not only this row.
                cell.AddComponentParameter(81, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, Task>)(args => SaveRow(item))));
                cell.CloseComponent();

                cell.AddMarkupContent(82, " ");

                cell.OpenComponent<RadzenButton>(83);
                cell.AddComponentParameter(84, "Icon", "close");
                cell.AddComponentParameter(85, "ButtonStyle", Radzen.ButtonStyle.Light);
                cell.AddComponentParameter(86, "Variant", Radzen.Variant.Flat);
                cell.AddComponentParameter(87, "Size", Radzen.ButtonSize.Medium);
                cell.AddComponentParameter(88, "Class", "my-1 ms-1");
                // Cancel restores the email from the snapshot when one exists and leaves edit
                // mode.
                cell.AddComponentParameter(89, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (Action<MouseEventArgs>)(args => CancelEdit(item))));
                cell.CloseComponent();

                if (isUserHavePermission)
                {
                    cell.OpenComponent<RadzenButton>(90);
                    cell.AddComponentParameter(91, "ButtonStyle", Radzen.ButtonStyle.Danger);
                    cell.AddComponentParameter(92, "Icon", "delete");
                    cell.AddComponentParameter(93, "Variant", Radzen.Variant.Flat);
                    cell.AddComponentParameter(94, "Shade", Radzen.Shade.Default);
                    cell.AddComponentParameter(95, "Size", Radzen.ButtonSize.Medium);
                    cell.AddComponentParameter(96, "Class", "my-1 ms-1");
                    cell.AddComponentParameter(97, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, Task>)(args => DeleteRow(item))));
                    cell.CloseComponent();
                }

                cell.CloseElement();
            }));
            columns.CloseComponent();
        }
    }
    #endregion
}
