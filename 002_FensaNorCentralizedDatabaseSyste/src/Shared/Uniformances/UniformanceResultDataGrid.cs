/*
 * Shows a resizable grid with one row per uniformance result for a single daily record. Each row
 * shows the property name and the uniformance value. Beside them it shows the value that the daily
 * object holds for that same property, looked up by name through the view service. The remaining
 * columns show the localized validation result, the query time in local time and the PI tag used.
 * The row count is read once, at initialization, from the results collection.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen.Blazor;
using System.Collections.Generic;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Uniformances;

public class UniformanceResultDataGrid : ComponentBase 
{
    [Parameter]
    public ICollection<UniformanceResult> UniformanceResults { get; set; }

    [Parameter]
    public IDaily DailyObject { get; set; }

    [Inject]
    private IViewService ViewService { get; set; }

    
    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; }

    /// <summary>
    /// Set only in OnInitialized, so if a later parameter update replaces UniformanceResults with a
    /// collection of a different size, the grid keeps the first count.
    /// </summary>
    private int count;

    protected override void OnInitialized()
    {
        // UniformanceResults must be set before initialization; a null collection throws here.
        count = UniformanceResults.Count;
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RadzenDataGrid<UniformanceResult>>(0);
        builder.AddComponentParameter(1, "Count", count);
        builder.AddComponentParameter(2, "Data", (IEnumerable<UniformanceResult>)UniformanceResults);
        builder.AddComponentParameter(3, "AllowColumnResize", true);
        builder.AddAttribute(4, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(5);
            columns.AddComponentParameter(6, "Property", "PropertyName");
            columns.AddComponentParameter(7, "Title", "Property");
            // Frozen keeps the property name column in place while the other columns scroll
            // sideways.
            columns.AddComponentParameter(8, "Frozen", true);
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(10);
            columns.AddComponentParameter(11, "Property", "UniformanceValue");
            columns.AddComponentParameter(12, "Title", "Uniformance Value");
            columns.AddAttribute(13, "Template", (RenderFragment<UniformanceResult>)(context => cell =>
            {
                // Whole numbers drop the decimals and others get two places: 12 shows as "12", and
                // 12.5 shows as "12.50".
                var format = context.UniformanceValue % 1 == 0 ? "{0:0}" : "{0:0.00}";
                cell.AddContent(14, string.Format(format, context.UniformanceValue));
            }));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(16);
            // This column binds PropertyName as its Property, so sorting or filtering on it acts
            // on the names. Its cells show the DailyObject value fetched with that name.
            columns.AddComponentParameter(17, "Property", "PropertyName");
            columns.AddComponentParameter(18, "Title", "CDS Value");
            columns.AddAttribute(19, "Template", (RenderFragment<UniformanceResult>)(context => cell =>
            {
                // The lookup uses the current DailyObject on each render, so a new daily object
                // updates this column without changing the result rows.
                cell.AddContent(20, ViewService.GetPropValue(DailyObject, context.PropertyName));
            }));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(22);
            columns.AddComponentParameter(23, "Property", "ValidationResult");
            columns.AddComponentParameter(24, "Title", "Validation Result");
            columns.AddAttribute(25, "Template", (RenderFragment<UniformanceResult>)(context => cell =>
            {
                // The enum value's name is the resource key; IStringLocalizer returns the key
                // itself when no entry exists, so an untranslated result still shows its name.
                cell.AddContent(26, stringLocalizer[context.ValidationResult.ToString()].Value);
            }));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(28);
            columns.AddComponentParameter(29, "Property", "LastQueryDateTime");
            columns.AddComponentParameter(30, "Title", "Query Time");
            columns.AddAttribute(31, "Template", (RenderFragment<UniformanceResult>)(context => cell =>
            {
                // The stored time goes through ToLocalDateTime and is then cut to minutes in
                // 24-hour form, as year-month-day hour:minute.
                cell.AddContent(32, context.LastQueryDateTime.ToLocalDateTime().ToString("yyyy-MM-dd HH:mm"));
            }));
            columns.CloseComponent();

            columns.OpenComponent<RadzenDataGridColumn<UniformanceResult>>(34);
            columns.AddComponentParameter(35, "Property", "PITagNameUsed");
            columns.AddComponentParameter(36, "Title", "PI Tag");
            columns.AddAttribute(37, "Template", (RenderFragment<UniformanceResult>)(context => cell =>
            {
                // The null-conditional call yields null when no tag was used, which leaves the
                // cell blank.
                cell.AddContent(38, context.PITagNameUsed?.ToString());
            }));
            columns.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
