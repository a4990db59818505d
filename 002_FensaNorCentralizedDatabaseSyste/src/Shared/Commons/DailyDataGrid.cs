/*
 * Drives a Radzen data grid in server mode. Every page, sort or filter change calls LoadDataAsync,
 * which first lets the parent adjust CommonFilter. It then queries the TItem service in a fresh DI
 * scope, using the grid's own filters plus the day, search and status filters, and publishes the
 * page and the total count. On start, the component works out whether the user may write and which
 * custom columns TItem's table has; these two results shape the menu, the Add button and the extra
 * columns. Every menu choice goes through ShowDialogAsync, which shows a confirmation or the
 * TDialog form, saves the result and then reloads the grid.
 */
using System.Collections.ObjectModel;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Domain.TemplateManagements;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// Paged grid of one kind of daily record, read page by page through the generic service of TItem
/// and narrowed by CommonFilter (date, name search, status) or by ReportDate. A cell's context
/// menu (or the button of an empty grid) adds, edits, deletes or views a record with TDialog, which
/// gets Item, MenuAction and CustomColumns.
/// </summary>
[CascadingTypeParameter(nameof(TItem))]
public class DailyDataGrid<TItem, TDialog> : ComponentBase
    where TItem : class, IExtras, new()
    where TDialog : ComponentBase, IDailyDialog<TItem>
{
    /// <summary>
    /// This provider is used only to create one scope per load and one per dialog, so each unit of
    /// work lives for a single query or a single save.
    /// </summary>
    [Inject] private IServiceProvider ServiceProvider { get; set; }
    [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject] private DialogService DialogService { get; set; }
    [Inject] private ContextMenuService ContextMenuService { get; set; }
    [Inject] private IStringLocalizer<Resource> StringLocalizer { get; set; }
    [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject] private IAuthorizationService AuthorizationService { get; set; }
    [Inject] private IExtraColumnService ExtraColumnService { get; set; }

    /// <summary>
    /// Raised before each load, so the parent can set CommonFilter first.
    /// </summary>
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }

    /// <summary>
    /// When set, only the records of this day are shown and new records get this date.
    /// </summary>
    [Parameter] public DateTimeOffset? ReportDate { get; set; }

    [Parameter] public bool PagerAlwaysVisible { get; set; }

    [Parameter] public RenderFragment Columns { get; set; }

    [Parameter] public bool AllowGrouping { get; set; }

    /// <summary>
    /// Set (to false) by the long-term overrides grid; what it marks is not known in this version,
    /// so the grid marks nothing either way.
    /// </summary>
    [Parameter] public bool RequiredHighlighting { get; set; } = true;

    /// <summary>
    /// The rows of the current page; ItemsChanged and OnItemsChanged are raised after each load.
    /// </summary>
    [Parameter] public Collection<TItem> Items { get; set; }

    [Parameter] public EventCallback<Collection<TItem>> ItemsChanged { get; set; }

    [Parameter] public EventCallback<Collection<TItem>> OnItemsChanged { get; set; }

    /// <summary>
    /// This is not a parameter, and it stays null until something assigns it. While it is null,
    /// Filters adds no search or status filter and takes the day only from ReportDate, and NewItem
    /// falls back to ReportDate or today.
    /// </summary>
    public CommonFilter CommonFilter { get; set; }

    /// <summary>
    /// Holds the total number of matching rows from the last successful load, not the page length.
    /// The pager uses it to work out the number of pages.
    /// </summary>
    public int Count { get; set; }

    private RadzenDataGrid<TItem> grid;
    /// <summary>
    /// Null until OnInitializedAsync reaches its assignment. While it is null, the grid adds no
    /// extra columns and dialogs receive null.
    /// </summary>
    private IEnumerable<CustomColumn> customColumns;
    /// <summary>
    /// True for the span of a load, so the grid shows its loading state. It is reset in the finally
    /// block, after either success or a caught exception.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Add, Edit and Delete are offered only to users who may write operation records.
    /// </summary>
    private bool canWrite;

    /// <summary>
    /// Loads again, from the first page when firstPage is true.
    /// </summary>
    public Task ReloadAsync(bool firstPage) => firstPage ? grid.FirstPage(true) : grid.Reload();

    /// <summary>
    /// Runs once per component instance. An exception is reported, and any value not yet reached
    /// keeps its default: canWrite stays false and customColumns stays null.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        try
        {
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            // The outcome only decides whether the Add, Edit and Delete menu items and the
            // empty-grid Add button are visible.
            canWrite = (await AuthorizationService.AuthorizeAsync(user, "Operation.ReadWrite")).Succeeded;
            // Custom columns are looked up by the CLR type name of TItem, for example
            // DailyInowacInjection for the Inowac grid.
            customColumns = await ExtraColumnService.GetCustomColumns(typeof(TItem).Name).ToCollectionAsync();
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Every read, delete, insert and update goes through the unit-of-work generic service resolved
    /// from the given scope. The service therefore belongs to that scope and goes away with it.
    /// </summary>
    private IGenericService<TItem> GetGenericService(IServiceScope serviceScope)
        => serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TItem, ICentralizedDatabaseSystemUnitOfWork>>();

    private async Task LoadDataAsync(LoadDataArgs args)
    {
        isLoading = true;
        await LoadData.InvokeAsync(args);
        try
        {
            // A new scope per load keeps each query's unit of work apart from earlier loads and
            // from dialog saves.
            using var scope = ServiceProvider.CreateScope();
            // The grid's skip, top and sorts are passed through unchanged. The cast relies on the
            // collection carrying a total count, and a null total becomes 0.
            var collection = (CountedCollection<TItem>)await GetGenericService(scope).Get()
                .AppendQuery(Filters(args.Filters), args.Skip, args.Top, args.Sorts).ToCollectionAsync(true);
            Count = (int)collection.TotalCount.GetValueOrDefault();
            // A new Collection is created on each load, so parents bound through ItemsChanged
            // receive a different reference every time.
            Items = new Collection<TItem>(collection);
            await ItemsChanged.InvokeAsync(Items);
            await OnItemsChanged.InvokeAsync(Items);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
        finally
        {
            isLoading = false;
        }
    }

    /// <summary>
    /// The grid's own filters and the day (ReportDate, else CommonFilter.Date, as a local day), the
    /// search text on TItem's name property (the first text property whose name ends in "Name") and
    /// the status, each where TItem has such a property.
    /// </summary>
    private IEnumerable<FilterDescriptor> Filters(IEnumerable<FilterDescriptor> filters)
    {
        var result = (filters ?? []).ToList();
        // ReportDate takes precedence over CommonFilter.Date. The offset is converted to the local
        // clock before the day is taken, so a value near midnight can fall on a different local
        // day than its own offset shows.
        var day = ReportDate?.LocalDateTime.Date ?? CommonFilter?.Date?.Date;
        if (day is DateTime date)
        {
            // A day D becomes the range from midnight of D (inclusive) to midnight of D plus one
            // day (exclusive). This matches every time within that local day.
            result.Add(new FilterDescriptor
            {
                Property = "Date",
                FilterValue = date,
                FilterOperator = FilterOperator.GreaterThanOrEquals,
                SecondFilterValue = date.AddDays(1),
                SecondFilterOperator = FilterOperator.LessThan,
                LogicalFilterOperator = LogicalFilterOperator.And,
            });
        }

        // The property is chosen by reflection on each load: the first string property whose name
        // ends with Name. If TItem has no such property, the search text is ignored.
        var name = typeof(TItem).GetProperties().FirstOrDefault(property => property.PropertyType == typeof(string) && property.Name.EndsWith("Name"));
        if (!string.IsNullOrEmpty(CommonFilter?.Search) && name is not null)
        {
            result.Add(new FilterDescriptor { Property = name.Name, FilterValue = CommonFilter.Search, FilterOperator = FilterOperator.Contains });
        }

        // Status is matched by exact equality, and only when TItem has a Status property. Grids
        // without one ignore a chosen status.
        if (!string.IsNullOrEmpty(CommonFilter?.Status) && typeof(TItem).GetProperty("Status") is not null)
        {
            result.Add(new FilterDescriptor { Property = "Status", FilterValue = CommonFilter.Status, FilterOperator = FilterOperator.Equals });
        }

        return result;
    }

    /// <summary>
    /// Creates a blank record for Add. A record that implements IDaily gets its date from
    /// ReportDate, else from the filter's date, else today, so a new entry defaults to the day
    /// being viewed.
    /// </summary>
    private TItem NewItem()
    {
        var item = new TItem();
        if (item is IDaily daily)
        {
            daily.DateUI = ReportDate?.LocalDateTime.Date ?? CommonFilter?.Date?.Date ?? DateTime.Today;
        }

        return item;
    }

    public async Task ShowDialogAsync(TItem data, int menuAction, string title)
    {
        // The context menu is closed before any dialog opens.
        ContextMenuService.Close();
        // The scope stays open while the dialog is shown, so the service resolved here performs
        // the delete, insert or update after the user confirms.
        using var scope = ServiceProvider.CreateScope();
        var service = GetGenericService(scope);
        try
        {
            // Delete never opens TDialog, only a confirmation. For the other actions the dialog's
            // result is checked, and a View result is ignored, so only Add and Edit reach the save
            // below.
            if (menuAction == (int)MenuAction.Delete)
            {
                // Any confirmation result other than true leaves the record untouched.
                if (await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(),
                    new Radzen.DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true }) == true)
                {
                    await service.DeleteAsync(data);
                    BrinotroNotificationService.NotifyItemDeleted();
                }
            }
            else if (await DialogService.OpenAsync<TDialog>(title, new Dictionary<string, object>
                {
                    { nameof(IDailyDialog<TItem>.Item), data },
                    { nameof(IDailyDialog<TItem>.MenuAction), menuAction },
                    { nameof(IDailyDialog<TItem>.CustomColumns), customColumns },
                },
                new Radzen.DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true }) == true
                && menuAction != (int)MenuAction.View)
            {
                // A saved record has a key; a new one (Id 0) is inserted.
                if (data is IEntity { Id: > 0 } entity)
                {
                    // The object the dialog edited is sent as the update, keyed by its existing
                    // Id.
                    await service.UpdateAsync(data, entity.Id);
                    BrinotroNotificationService.NotifyItemUpdated();
                }
                else
                {
                    await service.InsertAsync(data);
                    BrinotroNotificationService.NotifyItemCreated();
                }
            }
        }
        catch (Exception ex)
        {
            // An exception from the dialog, the delete or the save is reported here, and the
            // reload below still runs.
            BrinotroNotificationService.NotifyException(ex);
        }

        // A cancelled edit has changed the row in place, so the stored state is read again.
        await grid.Reload();
    }

    private Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<TItem> args, MenuItemEventArgs e)
    {
        // The title is the localized resource keyed by TItem's type name, prefixed with the action
        // word, for example Edit followed by that text.
        var title = StringLocalizer[typeof(TItem).Name];
        // The menu item's value arrives boxed as an int, so it is unboxed to int before the
        // conversion to MenuAction. Any action not listed, such as Refresh, reloads the current
        // page.
        return (MenuAction)(int)e.Value switch
        {
            MenuAction.Add => ShowDialogAsync(NewItem(), (int)MenuAction.Add, $"Add {title}"),
            MenuAction.Edit => ShowDialogAsync(args.Data, (int)MenuAction.Edit, $"Edit {title}"),
            MenuAction.Delete => ShowDialogAsync(args.Data, (int)MenuAction.Delete, $"Delete {title}"),
            MenuAction.View => ShowDialogAsync(args.Data, (int)MenuAction.View, $"View {title}"),
            _ => ReloadAsync(false),
        };
    }

    private void OnCellContextMenu(DataGridCellMouseEventArgs<TItem> args)
    {
        // The menu is rebuilt on each right click and captures that cell's arguments. Edit, Delete
        // and View therefore act on the clicked row, while Add ignores the row and builds a new
        // record.
        ContextMenuService.Open(args, _ => menu =>
        {
            menu.OpenComponent<RadzenMenu>(0);
            menu.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, e => OnMenuItemClickAsync(args, e)));
            menu.AddComponentParameter(2, "ChildContent", (RenderFragment)(items =>
            {
                // The three write actions are visible only when canWrite is true. View and Refresh
                // are always shown.
                AddMenuItem(items, 0, "Add", (int)MenuAction.Add, "note_add", canWrite);
                AddMenuItem(items, 1, "Edit ...", (int)MenuAction.Edit, "description", canWrite);
                AddMenuItem(items, 2, "Delete ...", (int)MenuAction.Delete, "delete", canWrite);
                AddMenuItem(items, 3, "View ...", (int)MenuAction.View, "launch", true);
                AddMenuItem(items, 4, "Refresh", (int)MenuAction.Refresh, "refresh", true);
            }));
            menu.CloseComponent();
        });
    }

    private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string text, int value, string icon, bool visible)
    {
        // Each item gets its own region, and so its own sequence space, so every item can reuse
        // sequence numbers 0 to 4 without clashing with its siblings.
        builder.OpenRegion(sequence);
        builder.OpenComponent<RadzenMenuItem>(0);
        builder.AddComponentParameter(1, "Text", text);
        builder.AddComponentParameter(2, "Value", value);
        builder.AddComponentParameter(3, "Icon", icon);
        builder.AddComponentParameter(4, "Visible", visible);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Paging, sorting and column filtering each raise LoadData, so Data holds the page that
        // LoadDataAsync last placed in Items.
        builder.OpenComponent<RadzenDataGrid<TItem>>(0);
        builder.AddComponentParameter(1, "IsLoading", isLoading);
        builder.AddComponentParameter(2, "Count", Count);
        builder.AddComponentParameter(3, "Data", Items);
        builder.AddComponentParameter(4, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
        builder.AddComponentParameter(5, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<TItem>>(this, OnCellContextMenu));
        builder.AddComponentParameter(6, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
        builder.AddComponentParameter(7, "AllowSorting", true);
        builder.AddComponentParameter(8, "AllowMultiColumnSorting", true);
        builder.AddComponentParameter(9, "ShowMultiColumnSortingIndex", true);
        builder.AddComponentParameter(10, "AllowColumnResize", true);
        builder.AddComponentParameter(11, "AllowPaging", true);
        // Ten rows per page sets the Top value that LoadDataAsync passes to the query.
        builder.AddComponentParameter(12, "PageSize", 10);
        builder.AddComponentParameter(13, "ShowPagingSummary", true);
        builder.AddComponentParameter(14, "PagerHorizontalAlign", HorizontalAlign.Center);
        builder.AddComponentParameter(15, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(16, "Columns", (RenderFragment)(columns =>
        {
            columns.AddContent(0, Columns);
            // The custom columns of TItem's table show the values kept in each record's Extras.
            foreach (var customColumn in customColumns ?? [])
            {
                // These columns are built from a Template alone, with no Property, so the grid
                // neither sorts nor filters on them.
                columns.OpenComponent<RadzenDataGridColumn<TItem>>(1);
                columns.AddComponentParameter(2, "Title", customColumn.Title);
                columns.AddComponentParameter(3, "Sortable", false);
                columns.AddComponentParameter(4, "Template", (RenderFragment<TItem>)(item => cell =>
                    cell.AddContent(5, ExtraColumnService.GetStringValue(customColumn, item.ExtraDictionary))));
                columns.CloseComponent();
            }
        }));
        builder.AddComponentParameter(19, "AllowGrouping", AllowGrouping);
        builder.AddComponentParameter(17, "EmptyTemplate", (RenderFragment)(empty =>
        {
            empty.OpenComponent<GenericDescription>(0);
            empty.AddComponentParameter(1, "Height", "250px");
            empty.AddComponentParameter(2, "ImageFile", ImageFile.NoData);
            empty.AddComponentParameter(3, "Description", "No records found.");
            empty.AddComponentParameter(4, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<RadzenButton>(0);
                content.AddComponentParameter(1, "Text", "Add");
                content.AddComponentParameter(2, "Icon", "note_add");
                // Shown only to users who can write, like the menu's Add item. It builds its new
                // record the same way, through NewItem.
                content.AddComponentParameter(3, "Visible", canWrite);
                content.AddComponentParameter(4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => ShowDialogAsync(NewItem(), (int)MenuAction.Add, $"Add {StringLocalizer[typeof(TItem).Name]}")));
                content.CloseComponent();
            }));
            empty.CloseComponent();
        }));
        // ReloadAsync and ShowDialogAsync both call the captured grid, so both depend on this
        // first render having run.
        builder.AddComponentReferenceCapture(18, value => grid = (RadzenDataGrid<TItem>)value);
        builder.CloseComponent();
    }
}
