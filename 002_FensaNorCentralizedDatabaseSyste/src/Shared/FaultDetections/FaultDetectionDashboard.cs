/*
 * Builds a header row holding a localized title, a configuration button and a clearable date range
 * filter that starts empty, followed by three titled cards. Each card hosts one event grid that
 * receives the filter component itself. Only users who meet the FaultDetection.ReadWrite policy
 * see the configuration button, which opens FaultDetectionConfigurationDialog through Radzen's
 * DialogService. The grids need a live reference to the filter, and that reference exists only
 * once a render has been applied. OnAfterRender therefore sets isDateRangeFilterReady and asks for
 * another render, in which BuildGridCard adds the cards.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections;

/// <summary>
/// The three fault detection event grids (stream densitometer, gas composition, gas chromatography
/// anomaly) under one date filter, with the fault detection configuration a click away for users
/// who may change it. Like CondensateMeteringEventDataGridCard, the grids are added on the render
/// after the filter's reference is captured.
/// </summary>
public class FaultDetectionDashboard : ComponentBase
{
    /// <summary>
    /// Set once, after the filter's reference has been captured, and never reset, so the grids stay
    /// mounted from then on.
    /// </summary>
    private bool isDateRangeFilterReady;

    /// <summary>
    /// Filled by the reference capture during rendering; it is null until the first render has been
    /// applied, which is why the grids wait.
    /// </summary>
    private SingleDateRangeFilterComponent dateRangeFilter;

    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; }

    [Inject]
    private DialogService DialogService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "mt-2 px-5 overflow-y-auto");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "flex justify-between items-center");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "text-base font-semibold text-base-content");
        builder.AddContent(6, StringLocalizer["FaultDetection"].Value);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "flex gap-x-2 items-center");
        builder.OpenComponent<AuthorizeView>(9);
        builder.AddComponentParameter(10, "Policy", "FaultDetection.ReadWrite");
        builder.AddComponentParameter(11, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorized =>
        {
            authorized.OpenComponent<RadzenButton>(0);
            authorized.AddComponentParameter(1, "Text", "Configuration");
            authorized.AddComponentParameter(2, "Icon", "settings");
            authorized.AddComponentParameter(3, "ButtonStyle", ButtonStyle.Light);
            authorized.AddComponentParameter(4, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, OpenConfigurationAsync));
            authorized.CloseComponent();
        }));
        builder.CloseComponent();
        builder.OpenComponent<SingleDateRangeFilterComponent>(12);
        builder.AddComponentParameter(13, "StartWithEmpty", true);
        builder.AddComponentParameter(14, "AllowClear", true);
        builder.AddComponentReferenceCapture(15, value => dateRangeFilter = (SingleDateRangeFilterComponent)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // On the first render this is false, so only the header is produced and no grid is handed
        // a null filter.
        if (isDateRangeFilterReady)
        {
            BuildGridCard<StreamDensitometerEventDataGrid>(builder, 16, "StreamDensitometerEvents");
            BuildGridCard<GasCompositionEventDataGrid>(builder, 17, "GasCompositionEvents");
            BuildGridCard<GasChromatographyAnomalyEventDataGrid>(builder, 18, "GasChromatographyAnomalyEvents");
        }
        builder.CloseElement();
    }

    private void BuildGridCard<TGrid>(RenderTreeBuilder builder, int sequence, string titleKey) where TGrid : IComponent
    {
        // Each card sits in a region at its own outer sequence (16, 17, 18), so the inner numbers
        // 0 to 8 can repeat for all three cards without colliding in the diff.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card border border-base-300 bg-base-100 mt-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "card-body");
        builder.OpenElement(4, "span");
        builder.AddAttribute(5, "class", "text-base font-semibold text-base-content");
        builder.AddContent(6, StringLocalizer[titleKey].Value);
        builder.CloseElement();
        builder.OpenComponent<TGrid>(7);
        builder.AddComponentParameter(8, "DateRangeFilter", dateRangeFilter);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        // The isDateRangeFilterReady test stops StateHasChanged from looping: after the extra
        // render the condition is false and nothing more happens.
        if (dateRangeFilter != null && !isDateRangeFilterReady)
        {
            isDateRangeFilterReady = true;
            StateHasChanged();
        }
    }

    private async Task OpenConfigurationAsync()
    {
        // No parameters are passed. The dialog's result is awaited but discarded, so nothing on
        // this page is refreshed when it closes.
        await DialogService.OpenAsync<FaultDetectionConfigurationDialog>("Fault Detection Configuration", new Dictionary<string, object>(),
            new DialogOptions { Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;", Resizable = true, Draggable = true });
    }
}
