/*
 * Shows oil deferment detail records in a paged, sortable and filterable Radzen grid and lets
 * users add, edit, delete and view them from a right-click menu. The grid asks LoadDataAsync for
 * each page, which builds a query from a scoped service, narrows it by the status filter and
 * stores the page rows and total count for the next render. A right-click opens the menu through
 * OnCellContextMenu, and a chosen item goes through OnMenuItemClickAsync to ShowDialogAsync, which
 * runs the matching dialog, saves or deletes on a true result and then reloads the grid. The grid
 * field is set only by the reference capture during rendering, so reloads and menu actions need
 * the component to have rendered once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using Menu = AntDesign.Menu;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails
{
    public class OilDefermentDetailGrid : ComponentBase 
    {
        [Inject] private IServiceProvider ServiceProvider { get; set; } = default!;
       
        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

        [Inject] DialogService DialogService { get; set; } = default!;
        [Inject] ContextMenuService ContextMenuService { get; set; } = default!;
        [Inject] IStringLocalizer<Resource> stringLocalizer { get; set; } = default!;
        [Inject] Microsoft.AspNetCore.Authorization.IAuthorizationService AuthorizationService { get; set; }
        [CascadingParameter] Task<AuthenticationState> AuthenticationState { get; set; }
        /// <summary>
        /// Stays false until OnInitializedAsync finishes, so a menu opened before then offers only
        /// View and Refresh.
        /// </summary>
        bool canWrite;

        protected override async Task OnInitializedAsync()
        {
            // Checked once here: an AuthorizeView inside the context menu checks again on every
            // render of the menu and so re-renders it without end.
            canWrite = (await AuthorizationService.AuthorizeAsync((await AuthenticationState).User, "Deferment.ReadWrite")).Succeeded;
        }

        /// <summary>
        /// Read on every data load: "Open" or "Closed" (exact, case-sensitive) limits rows to that
        /// status, and any other value, null included, shows every status.
        /// </summary>
        public string? OilDefermentDetailFilter { get; set; }

        /// <summary>
        /// Total number of rows the current query matches across all pages, passed to the grid for
        /// its pager.
        /// </summary>
        public int Count { get; set; }

        private readonly Menu menu = default!;
        private readonly string search = default!;

        /// <summary>
        /// Bound to the grid's IsLoading attribute on each render.
        /// </summary>
        bool isLoading = false;

        /// <summary>
        /// Assigned by the component reference capture in BuildRenderTree and null until the first
        /// render.
        /// </summary>
        RadzenDataGrid<OilDefermentDetail> grid = default!;
        /// <summary>
        /// Rows of the current page only, as returned by the last LoadDataAsync call.
        /// </summary>
        IEnumerable<OilDefermentDetail> items = default!;

        /// <summary>
        /// Moves to page one and forces the grid to call LoadDataAsync again, so a changed
        /// OilDefermentDetailFilter takes effect from the first page.
        /// </summary>
        public async Task ReloadAsync()
        {
            await grid.FirstPage(forceReload: true);
        }

        /// <summary>
        /// menuAction follows the menu values: 2 asks for a delete confirmation, and any other
        /// value opens the detail dialog with the item and the action. Whatever the outcome, the
        /// grid is reloaded at the end.
        /// </summary>
        public async Task ShowDialogAsync(OilDefermentDetail data, int menuAction, string title)
        {
            // The context menu is closed first so it does not stay open behind the dialog.
            ContextMenuService.Close();

            dynamic result = default!;
            if (menuAction == 2)
            {
                result = await DialogService.OpenAsync<GenericConfirmationDialog>(title,
                                   new Dictionary<string, object> {   },
                                   new DialogOptions()
                                   {
                                       Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                                       Resizable = true,
                                       Draggable = true,
                                   });

                // Only a result that equals true goes on to delete. Any other value, null
                // included, leaves the row untouched.
                if (result == true)
                {
                    try
                    {
                        // The service comes from a new scope that is disposed when this block
                        // ends, so nothing resolved here outlives the delete.
                        using var serviceScope = ServiceProvider.CreateScope();
                        await GetGenericService(serviceScope).DeleteAsync(data);
                        BrinotroNotificationService.NotifyItemDeleted();
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is reported as a notification instead of being thrown,
                        // so the reload below still runs.
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
            }
            else
            {
                // The dialog gets data itself, and what is saved afterward is data as it stands
                // when the dialog closes.
                result = await DialogService.OpenAsync<OilDefermentDetailDialog>(title,
                                   new Dictionary<string, object> { { "Item", data }, { "MenuAction", menuAction } },
                                   Constant.DialogOptions);

                // Any action other than delete that closes its dialog with true is saved here.
                if (result == true)
                {
                    try
                    {
                        using var serviceScope = ServiceProvider.CreateScope();
                        var service = GetGenericService(serviceScope);

                        // An Id above zero is treated as an existing row and updated by that Id.
                        // Zero or below is inserted as a new row.
                        if (data.Id > 0)
                        {
                            isLoading = true;
                            await service.UpdateAsync(data, data.Id);
                            BrinotroNotificationService.NotifyItemUpdated();
                        }
                        else
                        {
                            isLoading = true;
                            await service.InsertAsync(data);
                            BrinotroNotificationService.NotifyItemCreated();
                        }
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                    finally
                    {
                        // Resets the flag whether the save succeeded or threw.
                        isLoading = false;
                    }
                }
            }

            // Reloads on every path, including a cancelled dialog or a failed save, so the grid
            // reflects the store.
            await grid.Reload();
        }

        /// <summary>
        /// Resolves the unit-of-work service from the given scope, so the caller's scope decides
        /// its lifetime. It is returned through its IGenericService interface.
        /// </summary>
        private IGenericService<OilDefermentDetail> GetGenericService(IServiceScope serviceScope)
        {
            var unitService = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<OilDefermentDetail, ICentralizedDatabaseSystemUnitOfWork>>();
            return unitService;
        }

        /// <summary>
        /// Called by the grid for every page, sort or filter change, and returns nothing. It stores
        /// the page and the count in fields and re-renders.
        /// </summary>
        async Task LoadDataAsync(LoadDataArgs args)
        {
           
            isLoading = true;
            using var serviceScope = ServiceProvider.CreateScope();
            // Get only starts a query here. Nothing runs against the store until
            // ToCollectionAsync.
            var queryable = GetGenericService(serviceScope).Get();

            if (OilDefermentDetailFilter == "Open")
			{
                queryable = queryable.Where(x => x.Status == DefermentDetailStatus.Open);
			} else if (OilDefermentDetailFilter == "Closed")
			{
                queryable = queryable.Where(x => x.Status == DefermentDetailStatus.Closed);
            }

            // StartDate is the base order, and the grid's filters, sorts and page window are
            // appended after it. With PageSize 60, page 3 arrives as Skip 120 and Top 60.
            var collection = await queryable.OrderBy(x => x.StartDate).AppendQuery(args.Filters, args.Skip, args.Top, args.Sorts).ToCollectionAsync(true);
            // Count feeds the grid's pager, so it is every row the query matches, not only this
            // page's.
            Count = (int)((CountedCollection<OilDefermentDetail>)collection).TotalCount.GetValueOrDefault();
            items = collection;

            isLoading = false;
            // Without this call the grid would not re-render with the new Data and Count.
            StateHasChanged();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col h-100");
            // Server-side mode: the grid shows only the items and Count held in this component,
            // and it fetches new pages through the LoadData callback.
            builder.OpenComponent<RadzenDataGrid<OilDefermentDetail>>(4);
            builder.AddAttribute(5, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
            builder.AddAttribute(6, "IsLoading", isLoading);
            builder.AddAttribute(7, "Count", Count);
            builder.AddAttribute(8, "Data", items);
            builder.AddAttribute(9, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, new Func<LoadDataArgs, Task>(LoadDataAsync)));
            builder.AddAttribute(10, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(11, "AllowSorting", true);
            builder.AddAttribute(12, "AllowFiltering", true);
            builder.AddAttribute(13, "ColumnWidth", "200px");
            builder.AddAttribute(14, "AllowColumnResize", true);
            builder.AddAttribute(15, "AllowGrouping", true);
            builder.AddAttribute(16, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<OilDefermentDetail>>(this, new Action<DataGridCellMouseEventArgs<OilDefermentDetail>>(OnCellContextMenu)));
            builder.AddAttribute(17, "AllowColumnPicking", true);
            builder.AddAttribute(18, "AllowMultiColumnSorting", true);
            builder.AddAttribute(19, "ShowMultiColumnSortingIndex", true);
            builder.AddAttribute(20, "AllowPaging", true);
            builder.AddAttribute(21, "PageSize", 60);
            // Property names the field the grid sorts, filters and groups by. A template only
            // changes the text shown in the cell.
            builder.AddAttribute(22, "Columns", (RenderFragment)(columns =>
            {
                AddColumn(columns, "No", "No", "150px");
                AddColumn(columns, "Reporting", "Reporting", "150px");
                AddColumn(columns, "Field", "Field", "120px");
                AddColumn(columns, "Facility_Platform", "Facility Platform", "150px", centerContent: false,
                    headerMarkup: "<div>Facility /<br>Platform</div>");
                // Enum columns show the localized text looked up by the enum member's name.
                AddColumn(columns, "DowntimeCategory", "Downtime Category", "110px",
                    headerMarkup: "<div>Downtime<br>Category</div>",
                    template: item => (string)stringLocalizer[item.DowntimeCategory.ToString()]);
                // The cell shows StartDateUI as a current-culture short date, while sorting and
                // filtering still use StartDate.
                AddColumn(columns, "StartDate", "Start Date", "100px",
                    headerMarkup: "<div>Start<br>Date</div>",
                    template: item => string.Format(CultureInfo.CurrentCulture, "{0:d}", item.StartDateUI));
                AddColumn(columns, "EndDate", "End Date", "100px",
                    headerMarkup: "<div>End<br>Date</div>",
                    template: item => string.Format(CultureInfo.CurrentCulture, "{0:d}", item.EndDateUI));
                AddColumn(columns, "PrimaryCause", "Primmary Cause", "100px",
                    headerMarkup: "<div>Primary<br>Cause</div>",
                    template: item => (string)stringLocalizer[item.PrimaryCause.ToString()]);
                // An explicit Type makes the column use the given UI type instead of the type
                // taken from the property.
                AddColumn(columns, "SecondaryCause", "Secondary Cause", "150px", centerContent: false,
                    headerMarkup: "<div>Secondary<br>Cause</div>",
                    template: item => (string)stringLocalizer[item.SecondaryCause.ToString()],
                    type: typeof(global::FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService.DefermentDetailSecondaryCauseUI));
                AddColumn(columns, "CumulativeVolume_kb", "Cumulative Volume", "110px",
                    headerMarkup: "<div>Cum Volume<br>(MMscf)</div>");
                AddColumn(columns, "AnnualizedLoss_MMscfd", "Annualized Loss", "110px",
                    headerMarkup: "<div>Annualized Loss<br>(MMscf/d)</div>");
                AddColumn(columns, "DowntimeType", "Downtime Type", "100px", centerContent: false,
                    headerMarkup: "<div>Downtime<br>Type</div>",
                    template: item => (string)stringLocalizer[item.DowntimeType.ToString()],
                    type: typeof(global::FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService.DefermentDetailDowntimeTypeUI));
                AddColumn(columns, "ProblemStatement_Remark", "Problem Statement", "200px", centerContent: false,
                    headerMarkup: "<div>Problem Statement /<br>Remark</div>");
                AddColumn(columns, "WayForwardDescription", "Way Forward Description", "200px", centerContent: false,
                    headerMarkup: "<div>Way Forward<br>Description</div>");
                AddColumn(columns, "Status", "Status", "100px",
                    template: item => (string)stringLocalizer[item.Status.ToString()]);
                AddColumn(columns, "HLCapacity", "HL Capacity", "100px",
                    headerMarkup: "<div>HL<br>Capacity</div>");
                AddColumn(columns, "LYCapacity", "LY Capacity", "100px",
                    headerMarkup: "<div>LY<br>Capacity</div>");
                AddColumn(columns, "BUCapacity", "BU Capacity", "100px",
                    headerMarkup: "<div>BU<br>Capacity</div>");
                AddColumn(columns, "MonthlyLoss_MMscfd", "Monthly loss ", "120px",
                    headerMarkup: "<div>Monthly loss<br>(MMscfd)</div>");
                AddColumn(columns, "HL_Loss_MMscfd", "HL Loss (MMscfd)", "100px",
                    headerMarkup: "<div>HL Loss<br>(MMscfd)</div>");
                AddColumn(columns, "LY_Loss_MMscfd", "LY Loss (MMscfd)", "100px",
                    headerMarkup: "<div>LY Loss<br>(MMscfd)</div>");
                AddColumn(columns, "BU_Loss_MMscfd", "BU Loss (MMscfd)", "100px",
                    headerMarkup: "<div>BU Loss<br>(MMscfd)</div>");
                AddColumn(columns, "Month", "Month", "100px");
                AddColumn(columns, "Year", "Year", "100px");
                // A null duration shows as 0. Math.Round on a decimal rounds halves to even, so
                // 1.23456 shows as 1.23 and 2.345 as 2.34.
                AddColumn(columns, "DurationDay", "Duration (day)", "100px",
                    headerMarkup: "<div>Duration<br>(day)</div>",
                    template: item => Math.Round((decimal)item.DurationDay.GetValueOrDefault(), 2));
                AddColumn(columns, "TotalDays", "Total Days", "100px",
                    headerMarkup: "<div>Total<br>Days</div>");
            }));
            // An empty grid has no data cell: the menu opens from the empty message (Add and Refresh).
            builder.AddAttribute(22, "EmptyTemplate", (RenderFragment)(empty =>
            {
                empty.OpenElement(0, "div");
                // The empty-state handler receives plain MouseEventArgs, so the menu knows there
                // is no row behind the click.
                empty.AddAttribute(1, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, OnCellContextMenu));
                // Stops the browser's own context menu from opening over the custom one.
                empty.AddEventPreventDefaultAttribute(2, "oncontextmenu", true);
                empty.AddMarkupContent(3, "<p class=\"no-record-to-display\">No records to display.</p>");
                empty.CloseElement();
            }));
            // The only place grid is set. It is re-assigned with each render of the grid
            // component.
            builder.AddComponentReferenceCapture(23, value => grid = (RadzenDataGrid<OilDefermentDetail>)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Opens one grid column bound to property. Each optional attribute keeps its own fixed
        /// sequence number whether or not it is added. Content is centered unless centerContent is
        /// false, and every header gets the centered title class.
        /// </summary>
        private void AddColumn(RenderTreeBuilder builder, string property, string title, string width,
            bool centerContent = true, string? headerMarkup = null,
            Func<OilDefermentDetail, object?>? template = null, Type? type = null)
        {
            builder.OpenComponent<RadzenDataGridColumn<OilDefermentDetail>>(0);
            if (centerContent)
            {
                builder.AddAttribute(1, "CssClass", "center-grid-content");
            }
            builder.AddAttribute(2, "HeaderCssClass", "center-grid-title");
            if (type != null)
            {
                builder.AddAttribute(3, "Type", type);
            }
            builder.AddAttribute(4, "Property", property);
            builder.AddAttribute(5, "Title", title);
            builder.AddAttribute(6, "Width", width);
            if (headerMarkup != null)
            {
                // The markup replaces the plain Title in the header, for example to split it over
                // two lines with a br tag.
                builder.AddAttribute(7, "HeaderTemplate", (RenderFragment)(header => header.AddMarkupContent(8, headerMarkup)));
            }
            if (template != null)
            {
                // The object the template returns is written into the cell as text content.
                builder.AddAttribute(9, "Template", (RenderFragment<OilDefermentDetail>)(item => cell => cell.AddContent(10, template(item))));
            }
            builder.CloseComponent();
        }

        void OnCellContextMenu(MouseEventArgs args)
        {
            Console.WriteLine(JsonSerializer.Serialize(args));

            // True only for clicks on a data cell. The empty-grid message passes plain
            // MouseEventArgs and gives false.
            var hasRowData = args is DataGridCellMouseEventArgs<OilDefermentDetail>;

            ContextMenuService.Open(args,
            ds => menuBuilder =>
            {
                menuBuilder.OpenComponent<RadzenMenu>(0);
                // For a click on the empty message this cast gives null. Only Add and Refresh are
                // visible then, and neither reads the row.
                menuBuilder.AddAttribute(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this,
                    new Func<MenuItemEventArgs, Task>(e => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<OilDefermentDetail>, e))));
                menuBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Add, Edit and Delete appear only with write permission. View and Refresh are
                    // offered to everyone.
                    if (canWrite)
                    {
                        var authorizedBuilder = itemsBuilder;
                        authorizedBuilder.OpenComponent<RadzenMenuItem>(6);
                        authorizedBuilder.AddAttribute(7, "Text", "Add");
                        // These Values are the menuAction codes: 0 Add, 1 Edit, 2 Delete, 3 View,
                        // 4 Refresh.
                        authorizedBuilder.AddAttribute(8, "Value", (object)0);
                        authorizedBuilder.AddAttribute(9, "Icon", "note_add");
                        authorizedBuilder.CloseComponent();
                        authorizedBuilder.OpenComponent<RadzenMenuItem>(10);
                        authorizedBuilder.AddAttribute(11, "Text", "Edit ...");
                        authorizedBuilder.AddAttribute(12, "Value", (object)1);
                        authorizedBuilder.AddAttribute(13, "Icon", "description");
                        authorizedBuilder.AddAttribute(14, "Visible", hasRowData);
                        authorizedBuilder.CloseComponent();
                        authorizedBuilder.OpenComponent<RadzenMenuItem>(15);
                        authorizedBuilder.AddAttribute(16, "Text", "Delete ...");
                        authorizedBuilder.AddAttribute(17, "Value", (object)2);
                        authorizedBuilder.AddAttribute(18, "Icon", "delete");
                        authorizedBuilder.AddAttribute(19, "Visible", hasRowData);
                        authorizedBuilder.CloseComponent();
                    }

                    itemsBuilder.OpenComponent<RadzenMenuItem>(20);
                    itemsBuilder.AddAttribute(21, "Text", "View ...");
                    itemsBuilder.AddAttribute(22, "Value", (object)3);
                    itemsBuilder.AddAttribute(23, "Icon", "launch");
                    itemsBuilder.AddAttribute(24, "Visible", hasRowData);
                    itemsBuilder.CloseComponent();
                    itemsBuilder.OpenComponent<RadzenMenuItem>(25);
                    itemsBuilder.AddAttribute(26, "Text", "Refresh");
                    itemsBuilder.AddAttribute(27, "Value", (object)4);
                    itemsBuilder.AddAttribute(28, "Icon", "refresh");
                    itemsBuilder.CloseComponent();
                }));
                menuBuilder.CloseComponent();
            });
        }

        /// <summary>
        /// Maps a menu value to an action. Values 0 to 3 open a dialog with the value as menuAction
        /// and a matching title, Add passing a new item. Value 4 only reloads, and any other value
        /// does nothing.
        /// </summary>
        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<OilDefermentDetail> args, MenuItemEventArgs e)
        {
            // Unboxes the Value set on the menu item, which is always a boxed int.
            var value = (int)e.Value;

            if (value == 0)
            {
                await ShowDialogAsync(new OilDefermentDetail(), (int)value, "Add");
            } else if (value == 1)
            {
                await ShowDialogAsync(args.Data, (int)value, "Edit");
            } else if (value == 2)
            {
                await ShowDialogAsync(args.Data, (int)value, "Delete");
            } else if (value == 3)
            {
                await ShowDialogAsync(args.Data, (int)value, "View");
            } else if (value == 4)
            {
                await grid.Reload();
            }
        }
    }
}
