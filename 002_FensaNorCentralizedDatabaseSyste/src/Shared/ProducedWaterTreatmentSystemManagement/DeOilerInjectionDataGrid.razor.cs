/*
 * Shows daily de-oiler injection records in a Radzen data grid placed inside a row/col pair of
 * divs, with the markup built by hand through RenderTreeBuilder. The parent's parameters are
 * passed down to an inner DailyDataGrid, and the column set is supplied as a RenderFragment. After
 * the inner grid is created, a reference capture stores it in DailyDataGrid. CommonFilter and
 * ReloadAsync simply forward to that captured instance, so they can only be used after the first
 * render has run.
 */
using System.Globalization;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ProducedWaterTreatmentSystems;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ProducedWaterTreatmentSystemManagement;

public class DeOilerInjectionDataGrid : ComponentBase
{
    /// <summary>
    /// Not called here; BuildRenderTree wraps it with EventCallback.Factory, using this component
    /// as the receiver, and hands it to the inner grid as its LoadData parameter.
    /// </summary>
    [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
    [Parameter] public bool ShowRefreshButton { get; set; }
    [Parameter] public bool PagerAlwaysVisible { get; set; }
    /// <summary>
    /// Sets the Visible parameter of the Date column on every render, so changing it shows or hides
    /// the column.
    /// </summary>
    [Parameter] public bool ShowDateColumn { get; set; }
    /// <summary>
    /// Passed unchanged to the inner grid's ReportDate parameter; this component does not read it.
    /// </summary>
    [Parameter] public DateTimeOffset? ReportDate { get; set; }
    /// <summary>
    /// Keeps no filter state of its own; both get and set use the captured grid, so calling either
    /// before the first render dereferences a null DailyDataGrid.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get => DailyDataGrid.CommonFilter;
        set => DailyDataGrid.CommonFilter = value;
    }

    /// <summary>
    /// Assigned only by the reference capture in BuildRenderTree; until that runs it holds the null
    /// hidden by default!.
    /// </summary>
    public DailyDataGrid<DailyDeOilerInjection, DeOilerInjectionDialog> DailyDataGrid { get; set; } = default!;

    /// <summary>
    /// Passes true to the inner grid's ReloadAsync; the effect of that flag is defined in
    /// DailyDataGrid.
    /// </summary>
    public Task ReloadAsync()
    {
        return DailyDataGrid.ReloadAsync(true);
    }

    /// <summary>
    /// Sequence numbers are written as constant literals so Blazor's diffing can match frames
    /// between renders; give new frames fresh numbers rather than computing or reusing existing
    /// ones.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<DailyDataGrid<DailyDeOilerInjection, DeOilerInjectionDialog>>(4);
        builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
        builder.AddComponentParameter(6, "ReportDate", ReportDate);
        builder.AddComponentParameter(7, "PagerAlwaysVisible", PagerAlwaysVisible);
        // The columns are listed in display order; each column is opened, configured and closed
        // before the next one starts.
        builder.AddAttribute(8, "Columns", (RenderFragment)(columns =>
        {
            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(9);
            columns.AddComponentParameter(10, "Property", "InjectionPoint");
            columns.AddComponentParameter(11, "Title", "Injection Point");
            columns.AddComponentParameter(12, "Width", "40px");
            // Frozen pins this first column in place when the grid scrolls sideways.
            columns.AddComponentParameter(13, "Frozen", true);
            columns.CloseComponent();
            columns.AddMarkupContent(14, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(15);
            columns.AddComponentParameter(16, "Property", "InjectionStatus");
            columns.AddComponentParameter(17, "Title", "Injection Status");
            columns.AddComponentParameter(18, "Width", "40px");
            // The template replaces the default cell text with StatusGridColumnTemplate, which
            // receives the row's InjectionStatus; Property still names the field the column is
            // bound to.
            columns.AddAttribute(19, "Template", (RenderFragment<DailyDeOilerInjection>)(item => statusBuilder =>
            {
                statusBuilder.OpenComponent<StatusGridColumnTemplate>(20);
                statusBuilder.AddComponentParameter(21, "Status", item.InjectionStatus);
                statusBuilder.CloseComponent();
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(22, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(23);
            columns.AddComponentParameter(24, "Property", "Date");
            columns.AddComponentParameter(25, "Title", "Date");
            columns.AddComponentParameter(26, "Width", "30px");
            // With a descending initial sort on Date, the newest records come first; the cast is
            // needed because the parameter is a nullable SortOrder.
            columns.AddComponentParameter(27, "SortOrder", (SortOrder?)SortOrder.Descending);
            columns.AddComponentParameter(28, "Visible", ShowDateColumn);
            columns.AddAttribute(29, "Template", (RenderFragment<DailyDeOilerInjection>)(dailyDeOilerInjection => dateBuilder =>
            {
                // The cell shows DateUI rather than the bound Date property, formatted with the
                // current culture's short-date pattern "d", so the layout changes with the user's
                // culture.
                dateBuilder.AddContent(30, string.Format(CultureInfo.CurrentCulture, "{0:d}", dailyDeOilerInjection.DateUI));
            }));
            columns.CloseComponent();
            columns.AddMarkupContent(31, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(32);
            columns.AddComponentParameter(33, "Property", "TodayLevel");
            columns.AddComponentParameter(34, "Title", "Today's Level");
            columns.AddComponentParameter(35, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(36, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(37);
            columns.AddComponentParameter(38, "Property", "YesterdayLevel");
            columns.AddComponentParameter(39, "Title", "Yesterday's Level");
            columns.AddComponentParameter(40, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(41, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(42);
            columns.AddComponentParameter(43, "Property", "LevelDrop");
            columns.AddComponentParameter(44, "Title", "Level Drop");
            columns.AddComponentParameter(45, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(46, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(47);
            columns.AddComponentParameter(48, "Property", "PumpStroke");
            columns.AddComponentParameter(49, "Title", "Pump Stroke / Min");
            columns.AddComponentParameter(50, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(51, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(52);
            columns.AddComponentParameter(53, "Property", "PumpDischarge");
            columns.AddComponentParameter(54, "Title", "Pump Discharge (I/d)");
            columns.AddComponentParameter(55, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(56, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(57);
            columns.AddComponentParameter(58, "Property", "TotalTank");
            columns.AddComponentParameter(59, "Title", "Tote Tank");
            columns.AddComponentParameter(60, "Width", "30px");
            columns.CloseComponent();
            columns.AddMarkupContent(61, "\n                ");

            columns.OpenComponent<RadzenDataGridColumn<DailyDeOilerInjection>>(62);
            columns.AddComponentParameter(63, "Property", "Drums");
            columns.AddComponentParameter(64, "Title", "Drums");
            columns.AddComponentParameter(65, "Width", "30px");
            columns.CloseComponent();
        }));
        // The capture receives the instance as object, so it is cast to the exact generic grid
        // type. It runs after the component is instantiated, which means DailyDataGrid stays null
        // during this first build.
        builder.AddComponentReferenceCapture(66, grid => DailyDataGrid = (DailyDataGrid<DailyDeOilerInjection, DeOilerInjectionDialog>)grid);
        // Closes are done in reverse order of opening: first the grid component, then the col div,
        // then the row div.
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }

}
