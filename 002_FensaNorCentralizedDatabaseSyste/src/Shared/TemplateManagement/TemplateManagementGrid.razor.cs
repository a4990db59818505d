/*
 * Shows the custom column templates stored for one table in a paged, sortable Radzen grid, with a
 * context menu and dialogs to add, edit, view and delete them. The grid's LoadData callback runs
 * LoadDataAsync, which filters the view service by TableName, applies the page and sort, and
 * stores the rows in items and the total in Count for the next render. ShowDialogAsync opens a
 * confirmation or an edit dialog, writes the change through a service resolved in a new DI scope,
 * and then reloads the grid. The grid reference is captured only when BuildRenderTree runs, so
 * ReloadAsync and ShowDialogAsync need the component to have rendered first.
 */
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Radzen;
using Radzen.Blazor;
using System.Linq.Dynamic.Core;
using System.Security.Claims;
using System.Text.Json;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Results;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Shared.TemplateManagement
{
    public class TemplateManagementGrid : ComponentBase
    {
        #region Properties
        /// <summary>
        /// Value used both in the query filter and as the Table of a new record made by Add; while
        /// it is null, LoadDataAsync loads nothing.
        /// </summary>
        [Parameter]
        public string TableName { get; set; }
        /// <summary>
        /// Raised on each load before the query runs, with default arguments rather than the grid's
        /// paging arguments.
        /// </summary>
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }
        [Parameter]
        public bool PagerAlwaysVisible { get; set; }
        [Inject]
        IServiceProvider ServiceProvider { get; set; }
        [Inject]
        BrinotroNotificationService BrinotroNotificationService { get; set; }
        [Inject]
        DialogService DialogService { get; set; }
        [Inject]
        ContextMenuService ContextMenuService { get; set; }
        [Inject]
        private IUserService UserService { get; set; }
        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
        [Inject]
        private IAuthorizationService AuthorizationService { get; set; }

        /// <summary>
        /// Passed to the grid as IsLoading, so it shows the grid's loading state while a query or a
        /// write is in progress.
        /// </summary>
        private bool isLoading { get; set; }
        #endregion Properties

        #region Variables & Constructors
        /// <summary>
        /// Starts as an empty list so the grid has data to bind before the first load finishes.
        /// </summary>
        private IEnumerable<CustomColumn> items = new List<CustomColumn>();
        RadzenDataGrid<CustomColumn> grid;
        /// <summary>
        /// Refreshed on every load; it decides whether the empty-table view offers the Create Now
        /// button.
        /// </summary>
        private bool isUserHavePermission;
        /// <summary>
        /// Set once during initialization from the "Administration.ReadWrite" policy; it decides
        /// whether the context menu includes Add, Edit and Delete.
        /// </summary>
        private bool canWrite;
        public CommonFilter CommonFilter { get; set; }
        /// <summary>
        /// Total number of matching records across all pages, not the number of rows on the current
        /// page.
        /// </summary>
        public int Count { get; set; }
        #endregion Variables & Constructors

        #region Methods
        #region Grid Methods
        /// <summary>
        /// A method can call to request to reload the data in grid.
        /// </summary>
        /// <returns></returns>
        public Task ReloadAsync() => grid.FirstPage(true);

        /// <summary>
        /// Runs before the first render, so canWrite is already set when a context menu can first
        /// be opened.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            // Checked once here: an AuthorizeView inside the context menu re-renders it without end.
            var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            canWrite = (await AuthorizationService.AuthorizeAsync(user, "Administration.ReadWrite")).Succeeded;
        }

        /// <summary>
        /// Called by the grid on the first render and on each page or sort change. With PageSize
        /// 10, page 3 gives Skip 20 and Top 10, and the query returns records 21 to 30 of this
        /// table.
        /// </summary>
        private async Task LoadDataAsync(LoadDataArgs args)
        {
            // Returns before isLoading is set, so the grid keeps its previous items and Count.
            if (TableName == null)
            {
                return;
            }

            isLoading = true;

            IEnumerable<CustomColumn> results;

            // The permission check asks for the "Administration" permission with both read and
            // write, and it is repeated on every load, so the button can appear or disappear after
            // a reload.
            isUserHavePermission = await UserService.CheckHasPermissionAsync(null,
                new UserODataService.Brinotro.Service.User.Domain.Roles.Permission()
                {
                    Name = "Administration",
                    HasReadPermissoin = true,
                    HasWritePermission = true
                });

            await LoadData.InvokeAsync();

            // A new scope per load means the unit of work and its service are disposed when this
            // method ends.
            using var serviceScope = ServiceProvider.CreateScope();
            {
                // The table filter is applied before AppendQuery, so the grid's filter, skip, top
                // and order act only within this table's templates.
                results = await this.GetGenericService<CustomColumn>(serviceScope).Get().Where(item => item.Table == TableName).AppendQuery(args.Filter, args.Skip, args.Top, args.OrderBy).ToCollectionAsync(true);
                // Count is the number of templates for the table, so the pager offers every page.
                Count = (int)((CountedCollection<CustomColumn>)results).TotalCount.GetValueOrDefault();
                this.items = results;  
                isLoading = false;
            }
        }
        #endregion Grid Methods

        #region Public Methods
        private void HandleException(Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }

        /// <summary>
        /// Resolves the unit-of-work service for T from the given scope and returns it as
        /// IGenericService&lt;T&gt;. GetRequiredService throws if nothing is registered, and the
        /// service is only usable while the scope is alive.
        /// </summary>
        private IGenericService<T> GetGenericService<T>(IServiceScope serviceScope) where T : class
        {
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<T, IViewUnitOfWork>>();
        }
        #endregion Public Methods
        #region Widnow Dialog

        /// <summary>
        /// Shared by the menu and the Create Now button. menuAction 2 opens a confirmation and
        /// deletes; every other value, including 3 for View, opens CustomColumnDialog with Item and
        /// MenuAction.
        /// </summary>
        public async Task ShowDialogAsync(CustomColumn data, int menuAction, string title)
        {
            // Closes the context menu before a dialog opens, so the menu does not stay over the
            // dialog.
            ContextMenuService.Close();

            // Delete asks for confirmation only; the record is removed as passed in. As with add
            // and edit, a failure is reported and the final reload still runs.
            if(menuAction == 2)
            {
                var dialogResult = await DialogService.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, object>(), new DialogOptions()
                {
                    Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
                    Resizable = true,
                    Draggable = true
                });

                // Comparing with true treats a dialog closed without a result (null) the same as a
                // refusal, so nothing is deleted.
                if (dialogResult == true)
                {
                    try
                    {
                        using var serviceScope = ServiceProvider.CreateScope();
                        await this.GetGenericService<CustomColumn>(serviceScope).DeleteAsync(data);
                        BrinotroNotificationService.NotifyItemDeleted();
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                }
            }
            else
            {
                // The dialog receives the data object itself as Item. If the user accepts, that
                // same object is then saved.
                var dialogResult = await DialogService.OpenAsync<CustomColumnDialog>(title, new Dictionary<string, object> { { "Item", data }, { "MenuAction", menuAction } },
               Constant.DialogOptions);

                // If the dialog is cancelled, nothing is saved, but the reload at the end still
                // runs.
                if (dialogResult == true)
                {
                    try
                    {
                        using var serviceScope = ServiceProvider.CreateScope();
                        {
                            var service = this.GetGenericService<CustomColumn>(serviceScope);

                            // Id decides between update and insert. A record with an Id above 0 is
                            // updated under that Id; an Id of 0 or below, as for a new record from
                            // Add whose Id is left at 0, is inserted.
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
                    }
                    catch (Exception ex)
                    {
                        BrinotroNotificationService.NotifyException(ex);
                    }
                    finally
                    {
                        // Runs whether the save succeeds or throws, so the grid never stays in its
                        // loading state after a failed write.
                        isLoading = false;
                    }
                }
            }
            // Reloads the current page after every path, including a cancelled dialog or a failed
            // write, so the rows match the stored state.
            await grid.Reload();
        }
        #endregion Widnow Dialog

        #region Layout
        /// <summary>
        /// Builds the markup in code. Each sequence number must stay fixed for its call site so
        /// Blazor can compare renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row h-100");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col h-100");

            builder.OpenComponent<RadzenDataGrid<CustomColumn>>(4);
            builder.AddComponentParameter(5, "Style", "border-right: 0px !important; border-top: 0px !important; border-left: 1px solid #dbe0ea !important; border-bottom: 0px !important; height: 100% !important; box-shadow:none !important;");
            // These values are read at render time, so changes that LoadDataAsync makes to
            // isLoading, Count and items reach the grid on the next render.
            builder.AddComponentParameter(6, "IsLoading", isLoading);
            builder.AddComponentParameter(7, "Count", Count);
            builder.AddComponentParameter(8, "Data", items);
            // Binding LoadData to LoadDataAsync puts the grid in server mode: paging and sorting
            // go back to the query instead of working on items in memory.
            builder.AddComponentParameter(9, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
            builder.AddComponentParameter(10, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddComponentParameter(11, "AllowSorting", true);
            // Filtering is turned off, so args.Filter carries no column filters from the grid.
            builder.AddComponentParameter(12, "AllowFiltering", false);
            builder.AddComponentParameter(13, "AllowPaging", true);
            builder.AddComponentParameter(14, "PageSize", 10);
            builder.AddComponentParameter(15, "PagerHorizontalAlign", HorizontalAlign.Center);
            builder.AddComponentParameter(16, "ColumnWidth", "40px");
            builder.AddComponentParameter(17, "AllowColumnResize", true);
            builder.AddComponentParameter(18, "ShowPagingSummary", true);
            // The handler takes MouseEventArgs, but the callback is created for the grid's cell
            // event type, which derives from it.
            builder.AddComponentParameter(19, "CellContextMenu",
                EventCallback.Factory.Create<DataGridCellMouseEventArgs<CustomColumn>>(this, new Action<DataGridCellMouseEventArgs<CustomColumn>>(OnCellContextMenu)));
            builder.AddComponentParameter(20, "AllowMultiColumnSorting", true);
            builder.AddComponentParameter(21, "ShowMultiColumnSortingIndex", true);
            builder.AddComponentParameter(22, "PagerAlwaysVisible", PagerAlwaysVisible);
            // Shown only when the current page has no rows. Its button opens the Add dialog for a
            // new record bound to TableName.
            builder.AddComponentParameter(23, "EmptyTemplate", (RenderFragment)(builder2 =>
            {
                builder2.OpenElement(24, "div");
                builder2.AddAttribute(25, "class", "min-vh-56 d-flex align-items-center justify-content-center gap-3");
                builder2.OpenComponent<GenericDescription>(26);
                builder2.AddComponentParameter(27, "Height", "250px");
                builder2.AddComponentParameter(28, "ImageFile", ImageFile.ColumnConfig);
                builder2.AddComponentParameter(29, "Description", "No custom template for this table created.");
                builder2.AddComponentParameter(30, "ChildContent", (RenderFragment)(builder3 =>
                {
                    // Read while this fragment renders, so the button follows the result of the
                    // most recent permission check in LoadDataAsync.
                    if (isUserHavePermission)
                    {
                        builder3.OpenComponent<AntDesign.Button>(31);
                        builder3.AddComponentParameter(32, "Type", "primary");
                        builder3.AddComponentParameter(33, "OnClick",
                            EventCallback.Factory.Create<MouseEventArgs>(this, args => {
                                return ShowDialogAsync(new CustomColumn { Table = TableName }, 0, "Add");
                            }));
                        builder3.AddComponentParameter(34, "ChildContent", (RenderFragment)(builder4 =>
                        {
                            builder4.AddContent(35, "Create Now");
                        }));
                        builder3.CloseComponent();
                    }
                }));
                builder2.CloseComponent();
                builder2.CloseElement();
            }));
            builder.AddComponentParameter(36, "Columns", (RenderFragment)(builder2 =>
            {
                builder2.OpenComponent<RadzenDataGridColumn<CustomColumn>>(37);
                // Property names are given as strings, so the grid binds and sorts on them by
                // name, and AppendQuery receives them through args.OrderBy.
                builder2.AddComponentParameter(38, "Property", "PropertyName");
                builder2.AddComponentParameter(39, "Title", "Property");
                builder2.AddComponentParameter(40, "Width", "40px");
                builder2.CloseComponent();

                builder2.AddMarkupContent(41, "\n                ");
                builder2.OpenComponent<RadzenDataGridColumn<CustomColumn>>(42);
                builder2.AddComponentParameter(43, "Property", "Title");
                builder2.AddComponentParameter(44, "Title", "Title");
                builder2.AddComponentParameter(45, "Width", "40px");
                builder2.CloseComponent();

                builder2.AddMarkupContent(46, "\n                ");
                builder2.OpenComponent<RadzenDataGridColumn<CustomColumn>>(47);
                builder2.AddComponentParameter(48, "Property", "Type");
                builder2.AddComponentParameter(49, "Title", "Type");
                builder2.AddComponentParameter(50, "Width", "40px");
                builder2.CloseComponent();
            }));
            // Sets grid after the component is created. ReloadAsync and the reload in
            // ShowDialogAsync use this reference.
            builder.AddComponentReferenceCapture(51, value => grid = (RadzenDataGrid<CustomColumn>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
        #endregion Layout

        #region Grid Context Menu
        /// <summary>
        /// Opens a menu at the pointer. Edit, Delete and View are visible only when the event comes
        /// from a data cell, and Add, Edit and Delete are added only when canWrite is true.
        /// </summary>
        void OnCellContextMenu(MouseEventArgs args)
        {
            // True when args carries a grid row; only then can the row-based actions use
            // args.Data.
            var hasRowData = args is DataGridCellMouseEventArgs<CustomColumn>?true : false;

            Console.WriteLine(JsonSerializer.Serialize(args));
            ContextMenuService.Open(args, (ds) => new RenderFragment(builder => {
                builder.OpenComponent<RadzenMenu>(0);
                builder.AddComponentParameter(1, "Click",
                    EventCallback.Factory.Create<MenuItemEventArgs>(this, e => {
                        // Passes the original cell event to the click handler; if args is not a
                        // cell event, the cast gives null.
                        return OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<CustomColumn>, e);
                    }));
                builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(builder2 =>
                {
                    if (canWrite)
                    {
                    // The fragment takes an AuthenticationState but is rendered here with null, so
                    // the items it builds do not depend on any auth state.
                    builder2.AddContent(5, (RenderFragment<AuthenticationState>)(context =>
                    {
                        return (__builder3) =>
                        {
                            __builder3.OpenComponent<RadzenMenuItem>(0);
                            __builder3.AddComponentParameter(1, "Text", "Add");
                            // The Value of each menu item is the action code that
                            // OnMenuItemClickAsync and ShowDialogAsync use: 0 add, 1 edit, 2
                            // delete, 3 view, 4 refresh.
                            __builder3.AddComponentParameter(2, "Value", 0);
                            __builder3.AddComponentParameter(3, "Icon", "note_add");
                            __builder3.CloseComponent();

                            __builder3.AddMarkupContent(4, "\n                    ");
                            __builder3.OpenComponent<RadzenMenuItem>(5);
                            __builder3.AddComponentParameter(6, "Text", "Edit ...");
                            __builder3.AddComponentParameter(7, "Value", 1);
                            __builder3.AddComponentParameter(8, "Icon", "description");
                            __builder3.AddComponentParameter(9, "Visible", hasRowData);
                            __builder3.CloseComponent();

                            __builder3.AddMarkupContent(10, "\n                    ");
                            __builder3.OpenComponent<RadzenMenuItem>(11);
                            __builder3.AddComponentParameter(12, "Text", "Delete ...");
                            __builder3.AddComponentParameter(13, "Value", 2);
                            __builder3.AddComponentParameter(14, "Icon", "delete");
                            __builder3.AddComponentParameter(15, "Visible", hasRowData);
                            __builder3.CloseComponent();
                        };
                    }), null);
                    }

                    builder2.AddMarkupContent(6, "\n                ");
                    builder2.OpenComponent<RadzenMenuItem>(7);
                    builder2.AddComponentParameter(8, "Text", "View ...");
                    builder2.AddComponentParameter(9, "Value", 3);
                    builder2.AddComponentParameter(10, "Icon", "launch");
                    builder2.AddComponentParameter(11, "Visible", hasRowData);
                    builder2.CloseComponent();

                    builder2.AddMarkupContent(12, "\n                ");
                    builder2.OpenComponent<RadzenMenuItem>(13);
                    builder2.AddComponentParameter(14, "Text", "Refresh");
                    builder2.AddComponentParameter(15, "Value", 4);
                    builder2.AddComponentParameter(16, "Icon", "refresh");
                    builder2.CloseComponent();
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(3, "\n");
            }));
        }

        /// <summary>
        /// Maps a menu item's integer Value to its action. Edit, Delete and View pass the clicked
        /// row's Data, Add passes a new record for TableName, and any other value does nothing.
        /// </summary>
        async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<CustomColumn> args, MenuItemEventArgs e)
        {
            var value = (int)e.Value;
            if(value == 0)
            {
                await ShowDialogAsync(new CustomColumn { Table = TableName }, value, "Add");
            }
            else if(value == 1)
            {
                await ShowDialogAsync(args.Data, value, "Edit");
            }
            else if(value == 2)
            {
                await ShowDialogAsync(args.Data, value, "Delete");
            }
            else if(value == 3)
            {
                await ShowDialogAsync(args.Data, value, "View");
            }
            else if(value == 4)
            {
                // Refresh reloads the page the user is on instead of going back to the first page.
                await grid.Reload();
            }
        }
        #endregion Grid Context Menu
        #endregion Methods
    }
}
