/*
 * A Blazor component, with its render tree built by hand, that shows and edits the list of
 * notification recipient emails held in one stored record, using a Radzen grid inside an AntDesign
 * card. On start it checks a permission, loads the first stored record (or a new one) and wraps
 * each email in a Recipient row. Rows go through the grid's own edit cycle: InsertRow or EditRow
 * opens a row, SaveRow commits it and writes the whole email list back, CancelEdit restores the
 * row, and DeleteRow removes it and persists. itemToInsert and itemToUpdate track the open row and
 * disable the Add button. The email dropdown pages through users with a mediator query.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;

using Brinotro.Core.Domain.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Text.Json;

using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;

using UserODataService.Brinotro.Service.User.Domain.Users;
using User = UserODataService.Brinotro.Service.User.Domain.Users.User;
using UserStatus = UserODataService.Brinotro.Service.User.Domain.Users.UserStatus;

using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;

using OpenAPI.UserService;

using Radzen.Blazor;
using Radzen;

using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;

using AntDesign;
using OneOf;


public partial class RecipientDataGrid : ComponentBase
{
    /// <summary>
    /// Starts as true until OnInitializedAsync stores the permission check result. It gates the Add
    /// button, the action column through AllowToEdit, the delete buttons and the dropdown's
    /// Disabled flag.
    /// </summary>
    private bool isUserHavePermission = true;

    [Inject]
    private IUserService UserService { get; set; }

    [Inject]
    private IUserServiceClient UserServiceClient { get; set; }

    [Inject]
    private IGlobalDataSource GlobalDataSource { get; set; }

    /// <summary>
    /// Each data access creates its own scope from this provider, and a using declaration disposes
    /// the scope when the calling method ends.
    /// </summary>
    [Inject]
    IServiceProvider ServiceProvider { get; set; }

    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; }

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }

    [Inject]
    private DialogService DialogService { get; set; }

    [Inject]
    private ConfirmService ConfirmService { get; set; }

    [Inject]
    private IScopedMediator Mediator { get; set; }

    /// <summary>
    /// Set by the reference capture in BuildCardContent, so it is null until the grid has rendered
    /// once; every handler that calls it runs from grid UI and so runs after that.
    /// </summary>
    private RadzenDataGrid<Recipient> recipientsGrid;
    /// <summary>
    /// The new row shown in insert mode that has not yet been added to Recipients; OnCreateRow,
    /// CancelEdit, DeleteRow and Reset clear it.
    /// </summary>
    private Recipient itemToInsert;
    private Recipient itemToUpdate;
    /// <summary>
    /// JSON snapshot of a row taken by EditRow before editing, which CancelEdit uses to undo
    /// changes; InsertRow sets it to null, so a cancelled insert has nothing to restore.
    /// </summary>
    private string itemBeforeString;

    /// <summary>
    /// Runs on sort, page and filter events so the Add button is enabled again; it leaves
    /// itemBeforeString as it is.
    /// </summary>
    private void Reset()
    {
        itemToInsert = null;
        itemToUpdate = null;
    }

    private IList<string> selectedItems;

    /// <summary>
    /// ApproverOptionList and approversCount are filled by LoadApproversAsync and feed the
    /// virtualized email dropdown.
    /// </summary>
    private ICollection<string> ApproverOptionList;
    private int approversCount;
    protected bool isLoading = false;

    /// <summary>
    /// The grid's data source. SaveRow and DeleteRow rebuild the stored email list from it in its
    /// current order.
    /// </summary>
    private Collection<Recipient> Recipients;
    
    /// <summary>
    /// A reference type, so the grid edits the same object in place and identity checks such as
    /// item == itemToInsert and Recipients.Contains(item) compare objects, not email text.
    /// </summary>
    public class Recipient
    {
        public string Email { get; set; }
    }

    /// <summary>
    /// Sequence numbers are fixed per call site, and diffing uses them to match frames across
    /// renders, so a new frame needs a new unused number rather than renumbering the others.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "h-full flex-1 flex-col overflow-y-auto");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container py-4");
        builder.OpenComponent<AntDesign.Card>(4);
        builder.AddComponentParameter(5, "Title", "HIP Fiscal Report Notification Recipients");
        builder.AddAttribute(6, "TitleTemplate", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenComponent<AntDesign.Icon>(7);
            titleBuilder.AddComponentParameter(8, "Type", "inbox");
            titleBuilder.AddComponentParameter(9, "Theme", "outline");
            titleBuilder.AddComponentParameter(10, "Class", "top-row-icon");
            titleBuilder.CloseComponent();
            titleBuilder.AddMarkupContent(12, "<span class=\"mb-0 title\">HIP Fiscal Report Notification Recipients</span>");
        }));
        builder.AddAttribute(13, "ChildContent", (RenderFragment)BuildCardContent);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildCardContent(RenderTreeBuilder builder)
    {
        if (isUserHavePermission)
        {
            builder.OpenComponent<RadzenButton>(14);
            builder.AddComponentParameter(15, "ButtonStyle", Radzen.ButtonStyle.Success);
            builder.AddComponentParameter(16, "Icon", "add_circle_outline");
            builder.AddComponentParameter(17, "Text", "Add Recipient");
            builder.AddComponentParameter(18, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, InsertRow));
            // Disabled while either tracking field is set, so only one insert can be open at a
            // time.
            builder.AddComponentParameter(19, "Disabled", itemToInsert != null || itemToUpdate != null);
            builder.CloseComponent();
        }

        builder.OpenComponent<RadzenDataGrid<Recipient>>(20);
        builder.AddComponentParameter(21, "class", "mt-2");
        builder.AddComponentParameter(22, "AllowAlternatingRows", false);
        // Multiple mode lets several rows be open at once, but the fields track only the row
        // opened last.
        builder.AddComponentParameter(23, "EditMode", Radzen.DataGridEditMode.Multiple);
        builder.AddComponentParameter(24, "Data", (IEnumerable<Recipient>)Recipients);
        // Radzen raises RowUpdate when UpdateRow commits an existing row and RowCreate when it
        // commits a row that was inserted; SaveRow calls UpdateRow, which triggers one of these.
        builder.AddComponentParameter(25, "RowUpdate", EventCallback.Factory.Create<Recipient>(this, OnUpdateRow));
        builder.AddComponentParameter(26, "RowCreate", EventCallback.Factory.Create<Recipient>(this, OnCreateRow));
        // Sorting, paging and filtering call Reset to drop insert and update tracking.
        builder.AddComponentParameter(27, "Sort", EventCallback.Factory.Create<DataGridColumnSortEventArgs<Recipient>>(this, Reset));
        builder.AddComponentParameter(28, "Page", EventCallback.Factory.Create<PagerEventArgs>(this, Reset));
        builder.AddComponentParameter(29, "Filter", EventCallback.Factory.Create<DataGridColumnFilterEventArgs<Recipient>>(this, Reset));
        builder.AddAttribute(30, "EmptyTemplate", (RenderFragment)(emptyBuilder =>
        {
            emptyBuilder.OpenComponent<AntDesign.Empty>(31);
            emptyBuilder.AddComponentParameter(32, "Simple", true);
            emptyBuilder.CloseComponent();
        }));
        builder.AddAttribute(33, "Columns", (RenderFragment)BuildColumns);
        // Sequence 100 sits outside the other numbers used here; the capture fills recipientsGrid
        // after each render of the grid.
        builder.AddComponentReferenceCapture(100, value => recipientsGrid = (RadzenDataGrid<Recipient>)value);
        builder.CloseComponent();
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGridColumn<Recipient>>(34);
        builder.AddComponentParameter(35, "Title", "Recipient Email");
        builder.AddComponentParameter(36, "Width", "200px");
        builder.AddAttribute(37, "Template", (RenderFragment<Recipient>)(item => cellBuilder =>
        {
            cellBuilder.AddContent(38, item.Email);
        }));
        // The dropdown writes straight into item.Email through ValueChanged, so a selection
        // changes the row object itself; only the snapshot in itemBeforeString lets CancelEdit
        // undo this.
        builder.AddAttribute(39, "EditTemplate", (RenderFragment<Recipient>)(item => cellBuilder =>
        {
            cellBuilder.OpenComponent<RadzenDropDown<string>>(40);
            cellBuilder.AddComponentParameter(41, "AllowFiltering", true);
            cellBuilder.AddComponentParameter(42, "AllowVirtualization", true);
            // Count and LoadData let virtualization ask for further pages; LoadApproversAsync
            // updates both the count and the options.
            cellBuilder.AddComponentParameter(43, "Count", approversCount);
            cellBuilder.AddComponentParameter(44, "Data", (System.Collections.IEnumerable)ApproverOptionList);
            cellBuilder.AddComponentParameter(45, "Disabled", !isUserHavePermission);
            cellBuilder.AddComponentParameter(46, "Placeholder", "Select email...");
            cellBuilder.AddComponentParameter(47, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadApproversAsync));
            cellBuilder.AddComponentParameter(48, "Value", item.Email);
            cellBuilder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => item.Email = value));
            cellBuilder.AddComponentParameter(50, "ValueExpression", (Expression<Func<string>>)(() => item.Email));
            cellBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Without permission the action column is not rendered at all, so rows cannot be opened,
        // saved or deleted from the grid.
        if (AllowToEdit())
        {
            builder.OpenComponent<RadzenDataGridColumn<Recipient>>(51);
            builder.AddComponentParameter(52, "Filterable", false);
            builder.AddComponentParameter(53, "Sortable", false);
            builder.AddComponentParameter(54, "TextAlign", Radzen.TextAlign.Right);
            builder.AddComponentParameter(55, "Width", "156px");
            builder.AddAttribute(56, "Template", (RenderFragment<Recipient>)(item => cellBuilder =>
            {
                cellBuilder.OpenElement(57, "div");
                cellBuilder.AddAttribute(58, "class", "flex flex-wrap items-center justify-end gap-x-1");

                cellBuilder.OpenComponent<RadzenButton>(59);
                cellBuilder.AddComponentParameter(60, "Icon", "edit");
                cellBuilder.AddComponentParameter(61, "ButtonStyle", Radzen.ButtonStyle.Light);
                cellBuilder.AddComponentParameter(62, "Variant", Radzen.Variant.Flat);
                cellBuilder.AddComponentParameter(63, "Size", Radzen.ButtonSize.Medium);
                cellBuilder.AddComponentParameter(64, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => EditRow(item)));
                // Keeps the button click from bubbling up to onclick handlers on the enclosing
                // grid row.
                cellBuilder.AddEventStopPropagationAttribute(65, "onclick", true);
                cellBuilder.CloseComponent();

                if (isUserHavePermission)
                {
                    cellBuilder.OpenComponent<RadzenButton>(66);
                    cellBuilder.AddComponentParameter(67, "ButtonStyle", Radzen.ButtonStyle.Danger);
                    cellBuilder.AddComponentParameter(68, "Icon", "delete");
                    cellBuilder.AddComponentParameter(69, "Variant", Radzen.Variant.Flat);
                    cellBuilder.AddComponentParameter(70, "Shade", Radzen.Shade.Lighter);
                    cellBuilder.AddComponentParameter(71, "Size", Radzen.ButtonSize.Medium);
                    cellBuilder.AddComponentParameter(72, "Class", "my-1 ms-1");
                    cellBuilder.AddComponentParameter(73, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => DeleteRow(item)));
                    cellBuilder.AddEventStopPropagationAttribute(74, "onclick", true);
                    cellBuilder.CloseComponent();
                }

                cellBuilder.CloseElement();
            }));
            // Shown while a row is open: save commits and persists, close cancels and restores the
            // snapshot, and delete removes the row.
            builder.AddAttribute(75, "EditTemplate", (RenderFragment<Recipient>)(item => cellBuilder =>
            {
                cellBuilder.OpenElement(76, "div");
                cellBuilder.AddAttribute(77, "class", "flex flex-wrap items-center justify-end gap-x-1");

                cellBuilder.OpenComponent<RadzenButton>(78);
                cellBuilder.AddComponentParameter(79, "Icon", "check");
                cellBuilder.AddComponentParameter(80, "ButtonStyle", Radzen.ButtonStyle.Success);
                cellBuilder.AddComponentParameter(81, "Variant", Radzen.Variant.Flat);
                cellBuilder.AddComponentParameter(82, "Size", Radzen.ButtonSize.Medium);
                cellBuilder.AddComponentParameter(83, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => SaveRow(item)));
                cellBuilder.CloseComponent();

                cellBuilder.OpenComponent<RadzenButton>(85);
                cellBuilder.AddComponentParameter(86, "Icon", "close");
                cellBuilder.AddComponentParameter(87, "ButtonStyle", Radzen.ButtonStyle.Light);
                cellBuilder.AddComponentParameter(88, "Variant", Radzen.Variant.Flat);
                cellBuilder.AddComponentParameter(89, "Size", Radzen.ButtonSize.Medium);
                cellBuilder.AddComponentParameter(90, "Class", "my-1 ms-1");
                cellBuilder.AddComponentParameter(91, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => CancelEdit(item)));
                cellBuilder.CloseComponent();

                if (isUserHavePermission)
                {
                    cellBuilder.OpenComponent<RadzenButton>(92);
                    cellBuilder.AddComponentParameter(93, "ButtonStyle", Radzen.ButtonStyle.Danger);
                    cellBuilder.AddComponentParameter(94, "Icon", "delete");
                    cellBuilder.AddComponentParameter(95, "Variant", Radzen.Variant.Flat);
                    cellBuilder.AddComponentParameter(96, "Shade", Radzen.Shade.Lighter);
                    cellBuilder.AddComponentParameter(97, "Size", Radzen.ButtonSize.Medium);
                    cellBuilder.AddComponentParameter(98, "Class", "my-1 ms-1");
                    cellBuilder.AddComponentParameter(99, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => DeleteRow(item)));
                    cellBuilder.CloseComponent();
                }

                cellBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// The permission check asks for read and write on the named permission with a null first
    /// argument, and its result replaces the default true. A new record is used if none is stored,
    /// and while its Id is zero or less the saves insert it rather than update it.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var hasPermission = await UserService.CheckHasPermissionAsync(null, new UserODataService.Brinotro.Service.User.Domain.Roles.Permission { 
            Name = "DailyProductionOperationReport", 
            HasReadPermissoin = true, 
            HasWritePermission = true 
        });

        isUserHavePermission = hasPermission;

        using var serviceScope = ServiceProvider.CreateScope();

        // Only the first stored record is read, and this component treats it as the single holder
        // of the recipient list.
        var storedData = await GetRecipientGenericService(serviceScope).Get().FirstOrDefaultAsync();

        data = storedData ?? new();

        // Each stored email becomes a new Recipient object, so later Contains and Remove calls
        // match these exact instances.
        Recipients = new(data.RecipientEmails.Select(x => new Recipient {  Email = x}).ToList());
    }

    private bool AllowToEdit()
    {
        return isUserHavePermission;
    }

    /// <summary>
    /// The snapshot is taken before the grid opens the row, because dropdown changes mutate the
    /// same object that CancelEdit later restores.
    /// </summary>
    private async Task EditRow(Recipient item)
    {
        itemToUpdate = item;
        itemBeforeString = JsonSerializer.Serialize(item);

        await recipientsGrid.EditRow(item);
    }

    /// <summary>
    /// Called by the grid after an existing row is committed. It only clears tracking and reloads;
    /// SaveRow does the persisting.
    /// </summary>
    private async void OnUpdateRow(Recipient item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        itemToUpdate = null;
        itemBeforeString = null;

        await recipientsGrid.Reload();
    }
    /// <summary>
    /// The one stored record backing the grid. Its RecipientEmails are replaced as a whole on each
    /// save or delete.
    /// </summary>
    private CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports.DailyHIPFiscalMeteringReportNotificationRecipient data;

    /// <summary>
    /// UpdateRow commits the row first, and OnCreateRow adds a new row to Recipients during that
    /// call, so the list is complete before it is written. For example, rows a, b and a new c are
    /// saved as [a, b, c]. A record whose Id is zero or less is inserted; otherwise it is updated
    /// by Id.
    /// </summary>
    private async Task SaveRow(Recipient item)
    {
        await recipientsGrid.UpdateRow(item);
        await recipientsGrid.Reload();

        using var serviceScope = ServiceProvider.CreateScope();
        var recipientService = GetRecipientGenericService(serviceScope);
        
        if (data.Id <= 0)
        {
            // Both branches rebuild the list from the grid rows so the stored order matches the
            // grid order.
            data.RecipientEmails = new(Recipients.Select(x => x.Email).ToList());
            await recipientService.InsertAsync(data);
        }
        else
        { 
            data.RecipientEmails = new(Recipients.Select(x => x.Email).ToList());
            await recipientService.UpdateAsync(data, data.Id);
        }
        
        BrinotroNotificationService.NotifyInfo("Data updated.");
    }

    /// <summary>
    /// Also called by OnCreateRow to close a newly created row. The row's fields are restored from
    /// the snapshot before CancelEditRow, so the grid shows the original values again; inserted
    /// rows have no snapshot.
    /// </summary>
    private void CancelEdit(Recipient item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        itemToUpdate = null;

        if (itemBeforeString != null)
        {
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
    /// Copies every field from source to target; Recipient has Email only.
    /// </summary>
    private void UpdateItem(Recipient target, Recipient source)
    {
        target.Email = source.Email;
    }

    /// <summary>
    /// A row found in Recipients is removed, and the shorter list is written with the same
    /// insert-or-update rule as SaveRow. A row not in Recipients is an unsaved insert that
    /// OnCreateRow never added, so it is only closed in the grid.
    /// </summary>
    private async Task DeleteRow(Recipient item)
    {
        if (item == itemToInsert)
        {
            itemToInsert = null;
        }

        if (item == itemToUpdate)
        {
            itemToUpdate = null;
        }

        if (Recipients.Contains(item))
        {
            Recipients.Remove(item);

            await recipientsGrid.Reload();

            using var serviceScope = ServiceProvider.CreateScope();
            var recipientService = GetRecipientGenericService(serviceScope);

            if (data.Id <= 0)
            {
                data.RecipientEmails = new(Recipients.Select(x => x.Email).ToList());
                await recipientService.InsertAsync(data);
            }
            else
            {
                data.RecipientEmails = new(Recipients.Select(x => x.Email).ToList());
                await recipientService.UpdateAsync(data, data.Id);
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
    /// Asks for confirmation first and does nothing unless Yes is chosen. It removes the rows from
    /// Recipients but writes nothing to the stored record.
    /// </summary>
    private async Task DeleteRow(IList<Recipient> items)
    {
        var confirmResult = await ConfirmService.Show($"Are you sure?", $"Delete selected items.", ConfirmButtons.YesNo, ConfirmIcon.Warning);

        if (confirmResult == ConfirmResult.Yes)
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

            selectedItems = null;
            await recipientsGrid.Reload();
        }
    }

    /// <summary>
    /// The new row is only shown in the grid here; it joins Recipients when SaveRow commits it and
    /// RowCreate fires.
    /// </summary>
    private async Task InsertRow()
    {
        itemToInsert = new() { Email = string.Empty };
        itemBeforeString = null;

        await recipientsGrid.InsertRow(itemToInsert);
    }

    /// <summary>
    /// Adds the committed new row, renders, then closes it through CancelEdit, which also clears
    /// itemToInsert and itemToUpdate, and returns the reload task.
    /// </summary>
    private Task OnCreateRow(Recipient item)
    {
        Recipients.Add(item);
        StateHasChanged();

        CancelEdit(item);

       return recipientsGrid.Reload();
    }




    /// <summary>
    /// A missing Skip or Top becomes 0, and that 0 is passed to the query as is instead of the
    /// method's default Top of 10. On any failure the exception is reported and the previous
    /// options and count stay in place.
    /// </summary>
    private async Task LoadApproversAsync(LoadDataArgs args)
    {
        try
        {
            var users = await GetUsersAsync(args.Filter, args.Skip ?? 0, args.Top ?? 0);
            // The count is every user the filter matches, so the virtualized dropdown can load
            // the users past this page.
            approversCount = (int)((CountedCollection<User>)users).TotalCount.GetValueOrDefault();
            // Only the email of each user is offered, so the stored recipient value is the email
            // string.
            ApproverOptionList = users.Select(x => x.Email).ToList();
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }

        // Runs on both the success and the failure path so the dropdown re-renders with whatever
        // options it now holds.
        StateHasChanged();
    }

    /// <summary>
    /// Returns users that are not Deleted and whose role equals the given role ignoring case
    /// through ToUpper, sorted by name descending. It returns null after reporting an exception.
    /// </summary>
    private async Task<ICollection<User>> GetUsersAsync(string role)
    {
        try
        {
            using var serviceScope = ServiceProvider.CreateScope();

            return await GetGenericService(serviceScope)
                .Get()
                .Where(x => x.Status != UserStatus.Deleted)
                .Where(x => x.Role.ToUpper() == role.ToUpper())
                .OrderByDescending(x => x.Name)
                .ToCollectionAsync();
        }
        catch(Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }

        return null;
    }

    /// <summary>
    /// The overload LoadApproversAsync uses; it sends GetUsersQuery through the mediator and
    /// returns the result's Data, or null after reporting an exception.
    /// </summary>
    private async Task<ICollection<User>> GetUsersAsync(string name, int skip = 0, int top = 10)
    {
        try
        {
            var result = await Mediator.SendAsync<Result<ICollection<User>>>(new GetUsersQuery { Filter = name, Skip = skip, Top = top});
            return result.Data;
        }
        catch (Exception e)
        {
            BrinotroNotificationService.NotifyException(e);
        }

        return null;
    }

    /// <summary>
    /// Resolves the service from the given scope, so the service lives only as long as the caller's
    /// scope; GetRequiredService throws if the service is not registered.
    /// </summary>
    private IGenericService<User> GetGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<User, IUserUnitOfWork>>();
    }

    /// <summary>
    /// Same pattern for the recipient record service; each caller disposes the scope once its
    /// insert, update or read is done.
    /// </summary>
    private IGenericService<DailyHIPFiscalMeteringReportNotificationRecipient> GetRecipientGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyHIPFiscalMeteringReportNotificationRecipient, ICentralizedDatabaseSystemUnitOfWork>>();
    }
}
