/*
 * Renders one centered table cell that shows a nullable percentage rounded to two decimals and
 * followed by a percent sign, for use among a row's cells.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.AvailabilityAndReliabilityReport;

public class DoubleMonthlyAvailabilityAndReliabilityDashboardDataItem : ComponentBase
{
    [Parameter]
    public double? Percentage { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "td");
        __builder.AddAttribute(1, "class", "text-center");
        __builder.AddAttribute(2, "style", "cursor:pointer; min-height: 30px;");
        __builder.OpenElement(3, "div");
        // When Percentage is null the cell still renders, but it shows only the "%" sign.
        if (Percentage.HasValue)
        {
            // For example, 97.456 rounds to 97.46 and formats as "97.46", and 5 formats as "5.00",
            // so the cell reads "5.00%".
            __builder.AddContent(4, string.Format("{0:0.00}", Math.Round(Percentage.Value, 2)));
        }
        __builder.AddMarkupContent(5, "%\n    ");
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
