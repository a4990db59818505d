/*
 * A Blazor component that shows one yearly Layang Gas template report and lets the user switch
 * years or export it. On start it reads every stored report to build the year list, newest first,
 * then loads the report for the first (newest) year. Picking a menu item or calling
 * OnDataUpdateHandler reloads for the chosen year. Each load opens its own DI scope to resolve the
 * unit-of-work generic service, so the service is disposed when the call ends. Rendering is handed
 * to TemplateReportTable, along with the years, the current report and the select and export
 * callbacks.
 */
using AntDesign;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public partial class LayangGasTemplateReportView : ComponentBase
{
	private bool isCollapsed = false;
	private Menu menu;
    private LayangGasTemplateReport? Items { get; set; }
	// Services
	[Inject] private IServiceProvider ServiceProvider { get; set; }

	[Inject] private IJSRuntime JSRuntime { get; set; }

	private List<int> YearList { get; set; }
	
	protected override async Task OnInitializedAsync()
	{
		await LoadYearAsync();
		// With no stored reports the list is empty, so nothing is loaded and Items stays null.
		if(YearList.Count > 0)
		{
			await LoadDataAsync(YearList.FirstOrDefault());
		}
	}
	
	/// <summary>
	/// Menu keys carry the year as text, so a key that is not a number makes Convert.ToInt16 throw.
	/// </summary>
	private Task OnMenuItemSelectAsync(MenuItem menuItem) => LoadDataAsync(Convert.ToInt16(menuItem.Key));

	private IGenericService<LayangGasTemplateReport> GetGenericService(IServiceScope serviceScope)
	{
		return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<LayangGasTemplateReport
			, FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices.ICentralizedDatabaseSystemUnitOfWork>>();
	}
	public async Task LoadDataAsync(int? selectedYear = null)
	{
		using IServiceScope serviceScopeUser = ServiceProvider.CreateScope();
		var genericService = GetGenericService(serviceScopeUser);
		
		// A null year falls back to the current calendar year. FirstOrDefaultAsync leaves Items
		// null when no report matches.
		if(selectedYear == null)
		{
			Items = await genericService.Get().Where(x => x.Year == DateTime.Now.Year).FirstOrDefaultAsync();
		}
		else
		{
			Items = await genericService.Get().Where(x => x.Year == selectedYear).FirstOrDefaultAsync();
		}

		StateHasChanged();
	}

	public async Task LoadYearAsync(int? selectedYear = null)
	{
		using IServiceScope serviceScopeUser = ServiceProvider.CreateScope();
		var genericService = GetGenericService(serviceScopeUser);
		var dbItems = await genericService.Get().ToCollectionAsync();

		// Years are not deduplicated, and descending order puts the newest first: reports for 2023
		// and 2024 give [2024, 2023].
		YearList = dbItems.Select(x => x.Year).OrderDescending().ToList();
		StateHasChanged();
	}

	public async Task OnDataUpdateHandler(string year)
	{
		await LoadDataAsync(Convert.ToInt16(year));
	}
    [Parameter]
    public LayangGasTemplateReport ViewModel { get; set; } = new();

    [Parameter]
    public int FlareId { get; set; } = 0;

    [Parameter]
    public bool BulkEntryIsAdded { get; set; } = false;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
		=> TemplateReportTable.Render(builder, this, "Layang Gas", YearList, Items, OnMenuItemSelectAsync, ExportAsync);

	private async Task ExportAsync()
	{
		await JSRuntime.InvokeVoidAsync("ExportToExcel", "tableId", "Layang Gas.xlsx", "Layang Gas");
	}
}
