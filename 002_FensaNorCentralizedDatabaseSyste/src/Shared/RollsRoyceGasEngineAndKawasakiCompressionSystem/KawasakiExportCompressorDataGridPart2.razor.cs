/*
 * Renders a daily data grid of Kawasaki export compressor readings by building the render tree in
 * code. The component passes its parameters down to a DailyDataGrid child, together with a column
 * fragment built from a static measurement table followed by Remark and Date columns. It also
 * captures a reference to that child. CommonFilter and ReloadAsync act through that reference, so
 * they need the first render to have completed.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System.Collections.ObjectModel;
using System.Globalization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.RollsRoyceGasEngineAndKawasakiCompressionSystem;

public class KawasakiExportCompressorDataGridPart2 : ComponentBase
{
    /// <summary>
    /// Whitespace text added after each column component; it produces no column of its own.
    /// </summary>
    private const string ColumnSpacing = "\n                ";

    /// <summary>
    /// Each entry gives the bound property name, the CSS width and the header HTML. The array order
    /// is the order the columns appear in, and each "&lt;br&gt;" splits a header over two lines.
    /// </summary>
    internal static readonly (string Property, string Width, string Header)[] MeasurementColumns =
    {
        ("PrimaryVentDE", "115px", "Primary Vent <br> DE (kPa)"),
        ("PrimaryVentNDE", "115px", "Primary Vent <br> NDE (kPa)"),
        ("DEVibrationX", "70px", "DE Vib. <br> X"),
        ("DEVibrationY", "70px", "DE Vib. <br> Y"),
        ("NDEVibrationX", "75px", "NDE Vib. <br> X"),
        ("NDEVibrationY", "75px", "NDE Vib. <br> Y"),
        ("OutboardThrustBrgTE801", "110px", "Outboard Thrust <br> TE-801 °c"),
        ("OutboardThrustBrgTE802", "110px", "Outboard Thrust <br> TE-802 °c"),
        ("InboardThrustBrgTE803", "120px", "Inboard Thrust <br> TE-803 °c"),
        ("InboardThrustBrgTE804", "120px", "Inboard Thrust <br> TE-804 °c"),
        ("NDEJournalBrgTE805", "110px", "NDE Journal <br> TE-805 °c"),
        ("NDEJournalBrgTE806", "100px", "NDE Journal <br> TE-806 °c"),
        ("DEJournalBrgTE807", "100px", "DE Journal <br> TE-807 °c"),
        ("DEJournalBrgTE808", "110px", "DE Journal <br> TE-808 °c"),
    };

    [Parameter]
    public Collection<DailyKawasakiExportCompressor> Data { get; set; }

    [Parameter]
    public EventCallback<Collection<DailyKawasakiExportCompressor>> DataChanged { get; set; }

    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }

    [Parameter]
    public bool ShowRefreshButton { get; set; }

    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    [Parameter]
    public bool ShowDateColumn { get; set; }

    [Parameter]
    public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Reads and writes go straight to the captured child grid. Before the first render
    /// DailyDataGrid is still null, so using this property then throws.
    /// </summary>
    public CommonFilter CommonFilter
    {
        get
        {
            return DailyDataGrid.CommonFilter;
        }
        set
        {
            DailyDataGrid.CommonFilter = value;
        }
    }

    /// <summary>
    /// Set by the reference capture in BuildRenderTree each time the component renders.
    /// </summary>
    public DailyDataGrid<DailyKawasakiExportCompressor, KawasakiExportCompressorDialog> DailyDataGrid { get; set; }

    public async Task ReloadAsync()
    {
        await DailyDataGrid.ReloadAsync(true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");

        builder.OpenComponent<DailyDataGrid<DailyKawasakiExportCompressor, KawasakiExportCompressorDialog>>(4);
        builder.AddComponentParameter(5, "ReportDate", ReportDate);
        // The parent's DataChanged callback is wrapped with this component as the receiver and
        // handed to the child as OnItemsChanged.
        builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create(this, DataChanged));
        builder.AddComponentParameter(7, "LoadData", EventCallback.Factory.Create(this, LoadData));
        builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
        builder.AddComponentParameter(9, "Items", Data);
        // Two-way binding for Items: when the child replaces the collection, only this component's
        // Data is updated here. The parent learns of changes through OnItemsChanged.
        builder.AddComponentParameter(10, "ItemsChanged",
            EventCallback.Factory.Create<Collection<DailyKawasakiExportCompressor>>(this, value => Data = value));
        // The column fragment runs when the child renders it, so ShowDateColumn is read at that
        // moment.
        builder.AddAttribute(11, "Columns", (RenderFragment)BuildColumns);
        builder.AddComponentReferenceCapture(12,
            value => DailyDataGrid = (DailyDataGrid<DailyKawasakiExportCompressor, KawasakiExportCompressorDialog>)value);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildColumns(RenderTreeBuilder columns)
    {
        // Every pass through the loop reuses sequence numbers 0–7. Diffing still works because
        // each pass emits the same structure, and each header lambda keeps its own loop variable.
        foreach (var column in MeasurementColumns)
        {
            columns.OpenComponent<RadzenDataGridColumn<DailyKawasakiExportCompressor>>(0);
            columns.AddComponentParameter(1, "CssClass", "center-grid-content");
            columns.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
            columns.AddComponentParameter(3, "Property", column.Property);
            columns.AddComponentParameter(4, "Width", column.Width);
            columns.AddAttribute(5, "HeaderTemplate",
                (RenderFragment)(header => header.AddMarkupContent(6, $"<div>{column.Header}</div>")));
            columns.CloseComponent();
            columns.AddMarkupContent(7, ColumnSpacing);
        }

        // Remark uses a plain Title with no template, so its header shows as ordinary text.
        columns.OpenComponent<RadzenDataGridColumn<DailyKawasakiExportCompressor>>(8);
        columns.AddComponentParameter(9, "CssClass", "center-grid-content");
        columns.AddComponentParameter(10, "HeaderCssClass", "center-grid-title");
        columns.AddComponentParameter(11, "Property", "Remark");
        columns.AddComponentParameter(12, "Title", "Remark");
        columns.AddComponentParameter(13, "Width", "120px");
        columns.CloseComponent();
        columns.AddMarkupContent(14, ColumnSpacing);

        columns.OpenComponent<RadzenDataGridColumn<DailyKawasakiExportCompressor>>(15);
        columns.AddComponentParameter(16, "CssClass", "center-grid-content");
        columns.AddComponentParameter(17, "HeaderCssClass", "center-grid-title");
        columns.AddComponentParameter(18, "Property", "Date");
        columns.AddComponentParameter(19, "Title", "Date");
        // The grid starts sorted on Date, newest first.
        columns.AddComponentParameter(20, "SortOrder", (SortOrder?)SortOrder.Descending);
        // The column stays in the tree but is hidden unless ShowDateColumn is true.
        columns.AddComponentParameter(21, "Visible", ShowDateColumn);
        // The cell shows DateUI rather than the bound Date property. "{0:d}" formats it with the
        // current culture's short date pattern.
        columns.AddAttribute(22, "Template",
            (RenderFragment<DailyKawasakiExportCompressor>)(item => cell =>
                cell.AddContent(23, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI))));
        columns.CloseComponent();
    }
}
