/*
 * Renders the details of one uniformance result as four stacked statistic blocks, meant as tooltip
 * content. The blocks show the value under the localized property name, then the localized
 * validation result, the query time in local time and the PI tag. Line breaks are inserted as raw
 * markup between the blocks. UniformanceResult must be set before rendering, since every block
 * dereferences it.
 */
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Uniformances;

public class UniformanceResultToolTip : ComponentBase
{
    [Parameter]
    public UniformanceResult UniformanceResult { get; set; }

    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // One style string is shared by all four values so they look alike.
        const string valueStyle = "color: white; font-size: 1rem;";

        builder.OpenComponent<Statistic<string>>(0);
        // The format text after the colon includes its leading space, so 1234.5 renders as "
        // 1,234.50": digits are grouped by thousands and the trailing 0 forces two decimals.
        builder.AddComponentParameter(1, "Value", $"{UniformanceResult.UniformanceValue: #,###.#0}");
        builder.AddComponentParameter(2, "ValueStyle", valueStyle);
        builder.AddAttribute(3, "TitleTemplate", (RenderFragment)(title =>
        {
            title.OpenElement(4, "div");
            title.AddAttribute(5, "style", "font-weight: 600; color: white;");
            // The property name is the resource key, and a missing entry falls back to the name
            // itself.
            title.AddContent(6, stringLocalizer[UniformanceResult.PropertyName].Value);
            title.CloseElement();
        }));
        builder.CloseComponent();
        // Raw markup is used for the break because the statistic components sit side by side in
        // the render tree with no wrapper between them.
        builder.AddMarkupContent(7, "\n<br>\n");

        builder.OpenComponent<Statistic<string>>(8);
        builder.AddComponentParameter(9, "Title", "Validation Result");
        builder.AddComponentParameter(10, "Value", stringLocalizer[UniformanceResult.ValidationResult.ToString()].Value);
        builder.AddComponentParameter(11, "ValueStyle", valueStyle);
        builder.AddAttribute(12, "TitleTemplate", (RenderFragment)(title =>
        {
            // The template restates the plain Title text inside a bold white div, since a plain
            // string parameter carries no styling.
            title.AddMarkupContent(13, "<div style=\"font-weight: 600; color: white;\">Validation Result</div>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(14, "\n<br>\n");

        builder.OpenComponent<Statistic<string>>(15);
        builder.AddComponentParameter(16, "Title", "Query Time");
        // The conversion and format match the grid's query time column, so both views show the
        // same minute-precision text.
        builder.AddComponentParameter(17, "Value", UniformanceResult.LastQueryDateTime.ToLocalDateTime().ToString("yyyy-MM-dd HH:mm"));
        builder.AddComponentParameter(18, "ValueStyle", valueStyle);
        builder.AddAttribute(19, "TitleTemplate", (RenderFragment)(title =>
        {
            title.AddMarkupContent(20, "<div style=\"font-weight: 600; color: white;\">Query Time</div>");
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\n<br>\n");

        builder.OpenComponent<Statistic<string>>(22);
        builder.AddComponentParameter(23, "Title", "PI Tag");
        // With no tag the value is null and the block shows only its title.
        builder.AddComponentParameter(24, "Value", UniformanceResult.PITagNameUsed?.ToString());
        builder.AddComponentParameter(25, "ValueStyle", valueStyle);
        builder.AddAttribute(26, "TitleTemplate", (RenderFragment)(title =>
        {
            title.AddMarkupContent(27, "<div style=\"font-weight: 600; color: white;\">PI Tag</div>");
        }));
        builder.CloseComponent();
    }
}
