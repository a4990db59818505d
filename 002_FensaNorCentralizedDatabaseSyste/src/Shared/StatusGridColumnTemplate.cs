/*
 * Renders a status string as a Radzen badge whose colour depends on that string, giving daily
 * grids one shared status cell.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared;

/// <summary>
/// A daily grid's status cell: the status (one of StatusFilter.Statuses) as a coloured badge.
/// </summary>
public class StatusGridColumnTemplate : ComponentBase
{
    [Parameter] public string Status { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenBadge>(0);
        builder.AddComponentParameter(1, "Text", Status);
        // The match is exact and case-sensitive, so any other text, including null or different
        // casing, falls back to the Light style.
        builder.AddComponentParameter(2, "BadgeStyle", Status switch
        {
            "Running" => BadgeStyle.Success,
            "Standby" => BadgeStyle.Warning,
            "Shutdown" => BadgeStyle.Danger,
            _ => BadgeStyle.Light,
        });
        builder.CloseComponent();
    }
}
