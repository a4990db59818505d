using AntDesign;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

/// <summary>
/// A template report view like LayangGasTemplateReportView and SK10OilTemplateReportView, over the
/// report type of its field and product: the newest year's report first, another year from the menu.
/// </summary>
public abstract class TemplateReportView<TReport> : ComponentBase where TReport : class
{
    [Inject] private IServiceProvider ServiceProvider { get; set; }

    [Inject] private IJSRuntime JSRuntime { get; set; }

    private TReport Items { get; set; }

    private List<int> YearList { get; set; }

    /// <summary>
    /// The field and product, e.g. "Beryl Gas": the title and the Excel file and sheet name.
    /// </summary>
    protected abstract string Name { get; }

    protected override async Task OnInitializedAsync()
    {
        using var serviceScope = ServiceProvider.CreateScope();
        var reports = await GetGenericService(serviceScope).Get().ToCollectionAsync();
        YearList = reports.Select(x => (int)((dynamic)x).Year).OrderDescending().ToList();
        if (YearList.Count > 0)
        {
            await LoadDataAsync(YearList.First());
        }
    }

    private IGenericService<TReport> GetGenericService(IServiceScope serviceScope)
        => serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<TReport, ICentralizedDatabaseSystemUnitOfWork>>();

    private async Task LoadDataAsync(int year)
    {
        using var serviceScope = ServiceProvider.CreateScope();
        Items = (await GetGenericService(serviceScope).Get().ToCollectionAsync()).FirstOrDefault(x => ((dynamic)x).Year == year);
        StateHasChanged();
    }

    private Task OnMenuItemSelectAsync(MenuItem menuItem) => LoadDataAsync(Convert.ToInt16(menuItem.Key));

    private async Task ExportAsync()
    {
        await JSRuntime.InvokeVoidAsync("ExportToExcel", "tableId", $"{Name}.xlsx", Name);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
        => TemplateReportTable.Render(builder, this, Name, YearList, Items, OnMenuItemSelectAsync, ExportAsync);
}
