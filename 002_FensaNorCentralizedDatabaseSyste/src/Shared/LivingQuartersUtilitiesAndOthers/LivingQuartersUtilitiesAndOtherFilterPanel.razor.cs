/*
 * Gathers the distinct utility names found in daily utility, nitrogen generator and water tank
 * records so the panel can offer them as filter choices, and passes filter changes to the parent.
 * On initialization it builds a CommonFilter from the navigation manager, resolves three services
 * from one new scope, and requests all three collections before awaiting any of them. A change
 * writes the filter into the query and then hands it to the Change callback.
 */
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Utilities;
using Brinotro.Core.Domain.Extensions;

namespace FensaNor.CentralizedDatabaseSystem.Shared.LivingQuartersUtilitiesAndOthers;

public partial class LivingQuartersUtilitiesAndOtherFilterPanel : ComponentBase
{
	IEnumerable<NameFilter> datas = default!;
	[Inject]
	private NavigationManager NavManager { get; set; } = default!;
	[Inject]
	private IServiceProvider ServiceProvider { get; set; } = default!;
	[Parameter]
	public EventCallback<CommonFilter> Change { get; set; }
	public CommonFilter CommonFilter { get; set; } = default!;
	protected override async Task OnInitializedAsync()
	{
		CommonFilter = new(NavManager);
		// The scope, and the services drawn from it, are disposed when this method returns, so
		// every query must be awaited before then.
		using var serviceScope = ServiceProvider.CreateScope();
		var utilitiesService = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyUtility, ICentralizedDatabaseSystemUnitOfWork>>();
		var nitrogenGeneratorService = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyNitrogenGenerator, ICentralizedDatabaseSystemUnitOfWork>>();
		var waterTankService = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DailyWaterTank, ICentralizedDatabaseSystemUnitOfWork>>();
		var utilitiesQueryable = utilitiesService.Get().ToCollectionAsync();
		var nitrogenGeneratorQueryable = nitrogenGeneratorService.Get().ToCollectionAsync();
		var waterTankQueryable = waterTankService.Get().ToCollectionAsync();
		var utilities = await utilitiesQueryable;
		var names = utilities.Select(x => x.UtilityName).ToList();
		names.AddRange((await nitrogenGeneratorQueryable).Select(x => x.UtilityName).ToList());
		names.AddRange((await waterTankQueryable).Select(x => x.UtilityName).ToList());
		// Distinct keeps the first occurrence, so utilities A and B plus water tank B produce the
		// filter list A, B.
		datas = names.Distinct().Select(name => new NameFilter(name)).ToList();
	}
	private async Task OnChangeAsync(object value)
	{
		// The filter is written to the query before the parent is notified.
		CommonFilter.AppendQuery(NavManager);
		await Change.InvokeAsync(CommonFilter);
	}
}
