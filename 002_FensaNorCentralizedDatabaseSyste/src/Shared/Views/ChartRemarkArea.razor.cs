/*
 * Shows and saves a free-text remark stored per Key, as a text area inside a loading spinner. On
 * initialization it loads the remark whose Key matches through a generic service resolved from a
 * new DI scope, and the spinner stays on until that lookup finishes. The text area's Value is
 * two-way bound to the value field. Its Change event writes the text back, inserting a record when
 * none matches Key and updating the existing one otherwise.
 */
using System.Linq.Expressions;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Charts;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Views;

public class ChartRemarkArea : ComponentBase
{
    /// <summary>
    /// Becomes the empty string after loading when no record matches or its remark is null.
    /// </summary>
    private string value = default!;
    /// <summary>
    /// Starts true so the first render, which happens before the lookup completes, shows the
    /// spinner.
    /// </summary>
    private bool isLoading = true;
    
    [Parameter]
    public string Key { get; set; } = default!;
    
    [Inject]
    private IServiceProvider ServiceProvider { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<br>\n");
        builder.OpenComponent<Spin>(1);
        builder.AddAttribute(2, "Spinning", isLoading);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenComponent<RadzenTextArea>(4);
            content.AddAttribute(5, "class", "w-100 py-1");
            // Change triggers the save, while ValueChanged below only updates the local field.
            content.AddAttribute(6, "Change", EventCallback.Factory.Create<string>(this, remark => UpdateChartRemarkAsync(remark)));
            content.AddAttribute(7, "Value", value);
            content.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, newValue => value = newValue));
            content.AddAttribute(9, "ValueExpression", (Expression<Func<string>>)(() => value));
            // Keying by Key makes Blazor treat a text area with a different Key as a new
            // component.
            content.SetKey(Key);
            content.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        var chartRemark = await GetChartRemarkAsync();
        value = chartRemark ?? string.Empty;

        await base.OnInitializedAsync();
    }

    private async Task<string?> GetChartRemarkAsync()
    {
        isLoading = true;

        // The scope, and the service resolved from it, are disposed when the method returns.
        using var serviceScope = ServiceProvider.CreateScope();
        var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<ViewODataService.Brinotro.Service.View.Domain.Charts.ChartRemark, IViewUnitOfWork>>();
        var chartRemark = await service.Get().Where(x => x.Key == Key).FirstOrDefaultAsync();

        isLoading = false;
        // Re-renders so the spinner turns off once the lookup has finished.
        StateHasChanged();

        return chartRemark?.Remark;
    }

    private async Task UpdateChartRemarkAsync(string remark)
    {
        using var serviceScope = ServiceProvider.CreateScope();
        var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<ViewODataService.Brinotro.Service.View.Domain.Charts.ChartRemark, IViewUnitOfWork>>();
        var chartRemark = await service.Get().Where(x => x.Key == Key).FirstOrDefaultAsync();

        // No stored remark for this Key yet, so one is created instead of updated.
        if (chartRemark == null)
        {
            await service.InsertAsync(new ChartRemark
            {
                Key = Key,
                Remark = remark
            });
            return;
        }

        using var serviceScopes = ServiceProvider.CreateScope();
        var serviceS = serviceScopes.ServiceProvider.GetRequiredService<IUnitGenericService<ViewODataService.Brinotro.Service.View.Domain.Charts.ChartRemark, IViewUnitOfWork>>();
        chartRemark.Remark = remark;
        await serviceS.UpdateAsync(chartRemark, chartRemark.Id);
    }
}
