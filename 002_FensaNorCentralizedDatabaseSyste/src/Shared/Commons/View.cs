/*
 * Holds two shared pieces: FeatureView, a component that renders its ChildContent only when
 * FeatureName is not in the injected configuration's DisabledFeatures, and IDailyDialog, the
 * parameter contract for a dialog showing one IExtras item with custom columns and a menu action.
 */
using System.Collections.Generic;
using System.Linq;
using FensaNor.CentralizedDatabaseSystem.Configurations;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Options;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class FeatureView : ComponentBase
{
    [Inject] private IOptions<FeatureConfigurations> FeatureConfigurations { get; set; }

    [Parameter] [EditorRequired] public string FeatureName { get; set; }

    [Parameter] public RenderFragment ChildContent { get; set; }

    private bool isEnabled = true;

    protected override void OnInitialized()
    {
        // The check runs once at initialization, so a FeatureName changed afterwards does not show
        // or hide the content.
        isEnabled = !FeatureConfigurations.Value.DisabledFeatures.Contains(FeatureName);
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (isEnabled)
        {
            builder.AddContent(0, ChildContent);
        }
    }
}
public interface IDailyDialog<TItem> where TItem : class, IExtras
{
    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    [Parameter] public TItem Item { get; set; }

    [Parameter] public int MenuAction { get; set; }

    /// <summary>
    /// True only when MenuAction equals the integer value of MenuAction.View; the Commons. prefix
    /// selects that type instead of this property.
    /// </summary>
    public bool IsViewing => MenuAction == (int)Commons.MenuAction.View;
}
