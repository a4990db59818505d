/*
 * Shows condensate metering events in a virtualized Radzen grid whose render tree is built by
 * hand, and lets users acknowledge, reject, chart or audit an event from a right-click menu. The
 * grid calls LoadDataAsync for each window of rows it needs. That call sends a query carrying the
 * grid's sorts, filters, Skip/Top and the current date range through the mediator. The date range
 * is fixed to a 24-hour span when DateTime is set; otherwise it follows DateRangeFilter, whose
 * change event is subscribed after the first render and dropped in Dispose. Menu choices flow from
 * OnCellContextMenu to OnMenuItemClickAsync to ShowDialogAsync, which runs the command methods and
 * reloads the grid through the captured reference.
 */
using Brinotro.Core.Domain.Results;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using FensaNor.CentralizedDatabaseSystem.Shared.AuditTrails;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using Microsoft.AspNetCore.Components.Authorization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;
public partial class CondensateMeteringEventDataGrid : ComponentBase, IDisposable
{
	/// <summary>
	/// Passed to the grid's IsLoading on each render; LoadDataAsync clears it on both success and
	/// exception.
	/// </summary>
	private bool isLoading;
	/// <summary>
	/// Total number of matching events, not the rows in hand; the virtualized grid sizes its scroll
	/// range from it.
	/// </summary>
	private int count;
	/// <summary>
	/// Rows of the window last loaded, with nulls removed; it keeps the previous window when a load
	/// throws.
	/// </summary>
	private IEnumerable<CondensateMeteringEvent> data;
	/// <summary>
	/// Set by the reference capture in BuildRenderTree and used by Reload, RefreshDataAsync and
	/// Dispose, so it is null until the grid has rendered.
	/// </summary>
	private RadzenDataGrid<CondensateMeteringEvent> grid;

	/// <summary>
	/// When set, fixes the grid to one 24-hour span starting at this value, and DateRangeFilter is
	/// not subscribed.
	/// </summary>
	[Parameter]
	public DateTime? DateTime { get; set; }

	/// <summary>
	/// Source of date range changes when DateTime is not set; if both are absent, the range is
	/// never changed after construction.
	/// </summary>
	[Parameter]
	public IDateFilterComponent DateRangeFilter { get; set; }

	[Inject]
	private IStringLocalizer<Resource> StringLocalizer { get; set; }

	[Inject]
	private IScopedMediator Mediator { get; init; }

	[Inject]
	private DialogService DialogService { get; init; }

	[Inject]
	private ContextMenuService ContextMenuService { get; init; }

	[Inject]
	private BrinotroNotificationService BrinotroNotificationService { get; init; }

	[Inject]
	private ICommonHelper CommonHelper { get; init; }

	[Inject]
	private AuthenticationStateProvider AuthenticationStateProvider { get; init; }

	[Inject]
	private IAuthorizationService AuthorizationService { get; init; }

	/// <summary>
	/// Shared by the query and the filter handler; OnDateFilterChangedAsync writes into this
	/// instance rather than replacing it.
	/// </summary>
	private DateRange dateRange = new DateRange();

	/// <summary>
	/// Only Equals is offered, and the Acknowledgement column takes the first entry as its filter
	/// operator.
	/// </summary>
	private IEnumerable<FilterOperator> filterOperators = new[] { FilterOperator.Equals };

	protected override void OnInitialized()
	{
		if (DateTime.HasValue)
		{
			dateRange.Start = DateTime;
			// End is one millisecond short of a full day, so the span never reaches the next
			// start: a Start of 06:00 gives an End of 05:59:59.999 on the following day.
			dateRange.End = dateRange.Start!.Value.AddDays(1).AddMilliseconds(-1);
		}
	}

	protected override void OnAfterRender(bool firstRender)
	{
		base.OnAfterRender(firstRender);
		if (firstRender)
		{
			// Subscribing only after the first render means the reference capture has already set
			// grid before any date change can use it. Removing the handler first leaves at most
			// one subscription of it on the filter.
			if (!DateTime.HasValue && DateRangeFilter is not null)
			{
				DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
				DateRangeFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
			}
		}
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<RadzenDataGrid<CondensateMeteringEvent>>(0);
		builder.AddComponentParameter(1, "class", "h-[calc(100vh-var(--top-header-height))] md:h-[calc(100vh-var(--top-header-height)-260px)]");
		// LoadData is how the grid pulls rows; with paging off and virtualization on, it asks for
		// Skip/Top windows as the user scrolls.
		builder.AddComponentParameter(2, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadDataAsync));
		builder.AddComponentParameter(3, "Data", data);
		builder.AddComponentParameter(4, "Count", count);
		builder.AddComponentParameter(5, "KeyProperty", "Id");
		builder.AddComponentParameter(6, "IsLoading", isLoading);
		builder.AddComponentParameter(7, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
		builder.AddComponentParameter(8, "AllowSorting", true);
		builder.AddComponentParameter(9, "AllowFiltering", true);
		builder.AddComponentParameter(10, "ColumnWidth", "200px");
		builder.AddComponentParameter(11, "AllowColumnResize", true);
		builder.AddComponentParameter(12, "AllowAlternatingRows", false);
		builder.AddComponentParameter(13, "CellContextMenu", EventCallback.Factory.Create<DataGridCellMouseEventArgs<CondensateMeteringEvent>>(this, OnCellContextMenu));
		builder.AddComponentParameter(14, "AllowPaging", false);
		builder.AddComponentParameter(15, "AllowVirtualization", true);
		builder.AddComponentParameter(16, "ShowPagingSummary", true);
		// Shown when Data is empty; right-clicking it opens the same context menu with plain
		// MouseEventArgs, which tells the menu that no row is under the cursor.
		builder.AddAttribute(17, "EmptyTemplate", (RenderFragment)(empty =>
		{
			empty.OpenElement(18, "div");
			empty.AddAttribute(19, "class", "row h-100 vw-100");
			empty.AddAttribute(20, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, (args) => OnCellContextMenu(args)));
			// Stops the browser's own context menu from opening over the Radzen one.
			empty.AddEventPreventDefaultAttribute(21, "oncontextmenu", true);
			empty.AddMarkupContent(22, "<p class=\"no-record-to-display\">No records to display.</p>");
			empty.CloseElement();
		}));
		builder.AddAttribute(23, "Columns", (RenderFragment)BuildColumns);
		// Captures the rendered grid so the other methods can reload and dispose it.
		builder.AddComponentReferenceCapture(24, value => grid = (RadzenDataGrid<CondensateMeteringEvent>)value);
		builder.CloseComponent();
	}

	/// <summary>
	/// Builds six columns; only Acknowledgement is filterable, by equality, with Or between the
	/// chosen values.
	/// </summary>
	private void BuildColumns(RenderTreeBuilder columns)
	{
		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(0);
		columns.AddComponentParameter(1, "CssClass", "center-grid-content");
		columns.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(3, "Property", "StartTime");
		columns.AddComponentParameter(4, "Title", StringLocalizer["StartTime"].Value);
		columns.AddComponentParameter(5, "Width", "100px");
		// Newest events come first on the first load; the sort reaches the query through
		// LoadDataArgs.Sorts.
		columns.AddComponentParameter(6, "SortOrder", (SortOrder?)SortOrder.Descending);
		columns.AddComponentParameter(7, "Filterable", false);
		// ToLocalTime uses the time zone of the process rendering the component, and the result is
		// formatted to the minute.
		columns.AddAttribute(8, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
			cell.AddContent(9, context.StartTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))));
		columns.CloseComponent();

		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(10);
		columns.AddComponentParameter(11, "CssClass", "center-grid-content");
		columns.AddComponentParameter(12, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(13, "Property", "EndTime");
		columns.AddComponentParameter(14, "Title", StringLocalizer["EndTime"].Value);
		columns.AddComponentParameter(15, "Width", "100px");
		columns.AddComponentParameter(16, "Filterable", false);
		columns.AddAttribute(17, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
			cell.AddContent(18, context.EndTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"))));
		columns.CloseComponent();

		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(19);
		columns.AddComponentParameter(20, "CssClass", "center-grid-content");
		columns.AddComponentParameter(21, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(22, "Property", "Duration");
		columns.AddComponentParameter(23, "Title", StringLocalizer["Duration"].Value);
		columns.AddComponentParameter(24, "Width", "100px");
		columns.AddComponentParameter(25, "Filterable", false);
		columns.AddAttribute(26, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
			cell.AddContent(27, CommonHelper.FormatTimeOfString(context.Duration))));
		columns.CloseComponent();

		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(28);
		columns.AddComponentParameter(29, "CssClass", "center-grid-content");
		columns.AddComponentParameter(30, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(31, "Property", "IsGenuine");
		columns.AddComponentParameter(32, "Title", StringLocalizer["Genuine"].Value);
		columns.AddComponentParameter(33, "Width", "80px");
		columns.AddComponentParameter(34, "Filterable", false);
		// The boolean's text, True or False, is used as the localization key.
		columns.AddAttribute(35, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
			cell.AddContent(36, StringLocalizer[context.IsGenuine.ToString()].Value)));
		columns.CloseComponent();

		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(37);
		columns.AddComponentParameter(38, "CssClass", "center-grid-content");
		columns.AddComponentParameter(39, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(40, "Property", "FI3200_CU_MASS_Diff");
		columns.AddComponentParameter(41, "Title", StringLocalizer["Mass"].Value);
		columns.AddComponentParameter(42, "Width", "100px");
		columns.AddComponentParameter(43, "Filterable", false);
		// Two decimals are shown, so 7.5 appears as 7.50; a null mass renders nothing.
		columns.AddAttribute(44, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
			cell.AddContent(45, context.FI3200_CU_MASS_Diff?.ToString("F2"))));
		columns.CloseComponent();

		columns.OpenComponent<RadzenDataGridColumn<CondensateMeteringEvent>>(46);
		columns.AddComponentParameter(47, "CssClass", "center-grid-content");
		columns.AddComponentParameter(48, "HeaderCssClass", "center-grid-title");
		columns.AddComponentParameter(49, "Property", "Acknowledgement");
		columns.AddComponentParameter(50, "Title", StringLocalizer["Acknowledgement"].Value);
		columns.AddComponentParameter(51, "Width", "100px");
		columns.AddComponentParameter(52, "Filterable", true);
		columns.AddComponentParameter(53, "FilterOperator", filterOperators.First());
		columns.AddComponentParameter(54, "LogicalFilterOperator", LogicalFilterOperator.Or);
		columns.AddAttribute(55, "Template", (RenderFragment<CondensateMeteringEvent>)(context => cell =>
		{
			// Acknowledged and Rejected get success and error badges; any other status is shown as
			// plain localized text.
			if (context.Acknowledgement == AcknowledgementStatus.Acknowledged)
			{
				cell.OpenElement(56, "div");
				cell.AddAttribute(57, "class", "badge badge-success");
				cell.AddContent(58, StringLocalizer[context.Acknowledgement.ToString()].Value);
				cell.CloseElement();
			}
			else if (context.Acknowledgement == AcknowledgementStatus.Rejected)
			{
				cell.OpenElement(59, "div");
				cell.AddAttribute(60, "class", "badge badge-error");
				cell.AddContent(61, StringLocalizer[context.Acknowledgement.ToString()].Value);
				cell.CloseElement();
			}
			else
			{
				cell.AddContent(62, StringLocalizer[context.Acknowledgement.ToString()].Value);
			}
		}));
		columns.CloseComponent();
	}

	/// <summary>
	/// Runs for each window the grid asks for, so one call returns only part of the matches.
	/// </summary>
	private async Task LoadDataAsync(LoadDataArgs args)
	{
		try
		{
			isLoading = true;
			// The date bounds are read from the shared dateRange, so a filter change takes effect
			// on the next load.
			var result = await Mediator.SendAsync<Result<ICollection<CondensateMeteringEvent>>>(new CondensateMeteringEventQuery
			{
				SortDescriptors = args.Sorts,
				FilterDescriptors = args.Filters,
				FromDate = dateRange?.Start,
				ToDate = dateRange?.End,
				Skip = args.Skip,
				Top = args.Top
			});
			// The count is every event the query matches, not only this window's rows, so the
			// grid's virtualization can reach the rest.
			count = (int)((CountedCollection<CondensateMeteringEvent>)result.Data).TotalCount.GetValueOrDefault();
			// Null entries are dropped here, while count still comes from the server total.
			data = result.Data.Where(x => x != null).ToList();
			isLoading = false;
		}
		catch (Exception ex)
		{
			// On failure, the old data and count stay in place and only the loading flag is
			// cleared before the error is shown.
			isLoading = false;
			BrinotroNotificationService.NotifyException(ex);
		}
	}

	/// <summary>
	/// menuAction uses the menu's codes: 0 acknowledge, 1 chart, 3 history, 4 reject. Chart and
	/// history return early, so only the acknowledge and reject paths (and unknown codes) reach the
	/// reload.
	/// </summary>
	private async Task ShowDialogAsync(CondensateMeteringEvent data, int menuAction, string title)
	{
		try
		{
			// The context menu is closed before any dialog opens so that the two do not overlap.
			ContextMenuService!.Close();
			var result = default(dynamic);
			if (menuAction is 0)
			{
				result = await DialogService!.OpenAsync<GenericConfirmationDialog>(title, new Dictionary<string, dynamic?>(), new DialogOptions()
				{
					Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
					Resizable = true,
					Draggable = true,
				});
				// The command runs only when the confirmation dialog closes with true; any other
				// result skips it, but the grid is still reloaded.
				if (result == true) await AcknowledgeAsync(data);
			}
			else if (menuAction is 1)
			{
				// Opens full screen, with the chosen event passed as the dialog's
				// CondensateMeteringEvent parameter.
				await DialogService!.OpenAsync<CondensateMeteringEventAcknowledgementDialog>("Condenstate Metering Event Acknowledgement",
					new Dictionary<string, dynamic>
					{
						{ "CondensateMeteringEvent", data }
					},
					new DialogOptions()
					{
						Style = "height:100vh;width:100vw;padding:0px; border-radius:0 !important;",
						Resizable = false,
						Draggable = false
					});
				return;
			}
			else if (menuAction is 3)
			{
				// The audit trail is looked up by the event's Id and the type name used as the
				// table name.
				await DialogService.OpenAsync<AuditTrailTable>(title, new Dictionary<string, dynamic>
				{
					{ "Id", data.Id },
					{ "TableName", nameof(CondensateMeteringEvent) }
				}, new DialogOptions()
				{
					Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
					Resizable = true,
					Draggable = true,
				});
				return;
			}
			else if (menuAction is 4)
			{
				var showDialog = false;
				var rejectRemark = string.Empty;
				result = await DialogService!.OpenAsync<GenericApprovalConfirmationDialog>(title, new Dictionary<string, dynamic?>(), new DialogOptions()
				{
					Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
					Resizable = true,
					Draggable = true,
					ShowClose = false
				});
				// The approval dialog can close with a (bool, string) pair carrying the reject
				// remark or with a plain bool; with the bool form the remark stays empty.
				if (result is ValueTuple<bool, string>)
				{
					(showDialog, rejectRemark) = ((bool, string))result;
				}
				else
				{
					showDialog = result;
				}
				if (showDialog) await RejectAsync(data, rejectRemark);
			}
			// Reload makes the grid call LoadDataAsync again so that the changed acknowledgement
			// state shows.
			await grid.Reload();
		}
		catch (Exception ex)
		{
			BrinotroNotificationService.NotifyException(ex);
		}
	}

	/// <summary>
	/// Sends the acknowledge command and reports the Result: a failed result shows its Message, and
	/// a successful one shows a fixed message.
	/// </summary>
	private async Task AcknowledgeAsync(CondensateMeteringEvent data)
	{
		try
		{
			var result = await Mediator.SendAsync<Result<CondensateMeteringEvent>>(new AcknowledgeCondensateMeteringEventCommand()
			{
				CondensateMeteringEvent = data
			});
			if (result.Failure)
			{
				BrinotroNotificationService.NotifyError(result.Message, "Error");
				return;
			}
			BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
		}
		catch (Exception ex)
		{
			BrinotroNotificationService.NotifyException(ex);
		}
	}

	/// <summary>
	/// Sends the reject command with the remark; the success message is shown once the send
	/// completes without an exception.
	/// </summary>
	private async Task RejectAsync(CondensateMeteringEvent data, string reason)
	{
		try
		{
			await Mediator.SendAsync<Result<CondensateMeteringEvent>>(new RejectCondensateMeteringEventCommand()
			{
				CondensateMeteringEvent = data,
				RejectReason = reason
			});
			BrinotroNotificationService.NotifySuccess("Event rejected successfully.");
		}
		catch (Exception ex)
		{
			BrinotroNotificationService.NotifyException(ex);
		}
	}

	/// <summary>
	/// Releases the grid and detaches the date handler so that later filter changes no longer reach
	/// this component.
	/// </summary>
	public void Dispose()
	{
		grid?.Dispose();
		if (DateRangeFilter is not null)
			DateRangeFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
	}

	/// <summary>
	/// The parameter shadows the field, hence this.; the values are copied into the shared
	/// instance. RefreshDataAsync and then Reload make the grid fetch again through LoadDataAsync
	/// with the new bounds.
	/// </summary>
	private async Task OnDateFilterChangedAsync(DateRange dateRange)
	{
		this.dateRange.Start = dateRange.Start;
		this.dateRange.End = dateRange.End;
		await grid.RefreshDataAsync();
		await grid.Reload();
	}

	private async Task OnCellContextMenu(MouseEventArgs args)
	{
		// Checked here, as the menu opens: an AuthorizeView inside the context menu re-renders it without
		// end, and a check at start re-rendered the grid before it asked for its first rows.
		var user = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
		// The policy is checked on each open, so the write items follow the user's rights at that
		// moment.
		var canWrite = (await AuthorizationService.AuthorizeAsync(user, "CondensateEscape.ReadWrite")).Succeeded;
		// A row counts only when the args are cell args and the event has a non-zero Id; plain
		// MouseEventArgs from the empty template give false.
		bool hasRowData = args is DataGridCellMouseEventArgs<CondensateMeteringEvent> && (args as DataGridCellMouseEventArgs<CondensateMeteringEvent>).Data.Id != 0;
		CondensateMeteringEvent data = null;
		if (hasRowData)
		{
			data = (args as DataGridCellMouseEventArgs<CondensateMeteringEvent>).Data;
		}

		ContextMenuService!.Open(args, ds => menu =>
		{
			menu.OpenComponent<RadzenMenu>(0);
			// For the empty template the cast yields null; only Refresh is visible then, and it
			// does not read args.
			menu.AddComponentParameter(1, "Click", EventCallback.Factory.Create<MenuItemEventArgs>(this, (e) => OnMenuItemClickAsync(args as DataGridCellMouseEventArgs<CondensateMeteringEvent>, e)));
			menu.AddAttribute(2, "ChildContent", (RenderFragment)(items =>
			{
				if (canWrite)
				{
				// The fragment is rendered with a null AuthenticationState, which its body never
				// reads.
				items.AddContent(5, (RenderFragment<AuthenticationState>)(context => authorized =>
				{
					authorized.OpenComponent<RadzenMenuItem>(6);
					authorized.AddComponentParameter(7, "Text", "Acknowledge ...");
					authorized.AddComponentParameter(8, "Value", (object)0);
					authorized.AddComponentParameter(9, "Icon", "check");
					// hasRowData is checked first, so data is never dereferenced when it is null.
					authorized.AddComponentParameter(10, "Visible", hasRowData && data.Acknowledgement != AcknowledgementStatus.Acknowledged);
					authorized.CloseComponent();

					authorized.OpenComponent<RadzenMenuItem>(11);
					authorized.AddComponentParameter(12, "Text", "Reject ...");
					authorized.AddComponentParameter(13, "Value", (object)4);
					authorized.AddComponentParameter(14, "Icon", "cancel");
					authorized.AddComponentParameter(15, "Visible", hasRowData && data.Acknowledgement != AcknowledgementStatus.Rejected);
					authorized.CloseComponent();

					authorized.OpenComponent<RadzenMenuItem>(16);
					authorized.AddComponentParameter(17, "Text", "Chart ...");
					authorized.AddComponentParameter(18, "Value", (object)1);
					authorized.AddComponentParameter(19, "Icon", "assessment");
					// Chart needs an event, so it is shown only over a real row.
					authorized.AddComponentParameter(20, "Visible", hasRowData);
					authorized.CloseComponent();
				}), null);
				}

				items.OpenComponent<RadzenMenuItem>(20);
				items.AddComponentParameter(21, "Text", "Refresh");
				// Refresh is always shown and is the only item that works without a row.
				items.AddComponentParameter(22, "Value", (object)2);
				items.AddComponentParameter(23, "Icon", "refresh");
				items.CloseComponent();

				items.OpenComponent<RadzenMenuItem>(24);
				items.AddComponentParameter(25, "Text", "History...");
				items.AddComponentParameter(26, "Value", (object)3);
				items.AddComponentParameter(27, "Icon", "history");
				items.AddComponentParameter(28, "Visible", hasRowData);
				items.CloseComponent();
			}));
			menu.CloseComponent();
		});
	}

	/// <summary>
	/// Maps menu values to dialog titles; value 2 reloads directly without a dialog, and unknown
	/// values do nothing.
	/// </summary>
	private async Task OnMenuItemClickAsync(DataGridCellMouseEventArgs<CondensateMeteringEvent> args, MenuItemEventArgs e)
	{
		// The values were boxed as int in the menu items, so this unboxing cast matches them.
		var value = (int)(e.Value);
		if (value is 0)
		{
			await ShowDialogAsync(args.Data, value, "Acknowledge");
		}
		else if (value is 4)
		{
			await ShowDialogAsync(args.Data, value, "Reject");
		}
		else if (value is 1)
		{
			await ShowDialogAsync(args.Data, value, "Chart");
		}
		else if (value is 2)
		{
			await grid.Reload();
		}
		else if (value is 3)
		{
			await ShowDialogAsync(args.Data, value, "History");
		}
	}
}
