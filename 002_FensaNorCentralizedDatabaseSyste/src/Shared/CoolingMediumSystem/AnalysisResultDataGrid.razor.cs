/*
 * Renders a table of daily cooling-medium analysis results by wrapping a generic DailyDataGrid,
 * typed with AnalysisResultDialog, in a "row"/"col" div pair. The parent's parameters are passed
 * straight into that grid, and page loading is delegated back to the parent through LoadData. When
 * the grid changes its items, Data is updated locally and DataChanged forwards the new collection
 * to the parent. The columns are fixed: value/range pairs for pH, iron, nitrite and the CM filter,
 * plus salinity and an optional Date column.
 */
using System.Collections.ObjectModel;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CoolingMediumSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CoolingMediumSystem
{
    public class AnalysisResultDataGrid : ComponentBase
    {
        /// <summary>
        /// Set by the reference capture at the end of BuildRenderTree, so it stays null until the
        /// first render has completed.
        /// </summary>
        public DailyDataGrid<DailyAnalysisResult, AnalysisResultDialog>? DailyDataGrid { get; set; }

        /// <summary>
        /// Passed to the grid as Items. It is replaced, not mutated, whenever the grid raises
        /// ItemsChanged.
        /// </summary>
        [Parameter]
        public Collection<DailyAnalysisResult> Data { get; set; }

        [Parameter]
        public EventCallback<Collection<DailyAnalysisResult>> DataChanged { get; set; }

        /// <summary>
        /// Wrapped in a new EventCallback bound to this component, so the parent's handler runs
        /// with this component as the event receiver.
        /// </summary>
        [Parameter]
        public EventCallback<Radzen.LoadDataArgs> LoadData { get; set; }

        [Parameter]
        public bool ShowRefreshButton { get; set; } = false;

        [Parameter]
        public bool PagerAlwaysVisible { get; set; } = false;

        /// <summary>
        /// Controls only the Visible flag of the Date column; the column still exists in the grid
        /// when hidden.
        /// </summary>
        [Parameter]
        public bool ShowDateColumn { get; set; } = false;

        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

        /// <summary>
        /// The sequence numbers are literal constants, unique within this method and increasing in
        /// source order, as Blazor's diffing expects. A new column needs fresh numbers rather than
        /// reused ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<DailyDataGrid<DailyAnalysisResult, AnalysisResultDialog>>(4);
            builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
            // Forwards changed items to the parent, while the ItemsChanged callback below keeps
            // the local Data in step. Together they give the grid a two-way binding.
            builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create<Collection<DailyAnalysisResult>>(this, DataChanged));
            builder.AddComponentParameter(7, "ReportDate", ReportDate);
            builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
            builder.AddComponentParameter(9, "Items", Data);
            builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyAnalysisResult>>(this, value => Data = value));
            // Passed as a RenderFragment, so the column components are created inside the
            // DailyDataGrid's own render tree rather than this one.
            builder.AddAttribute(11, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(12);
                columns.AddComponentParameter(13, "Property", "PhReading");
                columns.AddComponentParameter(14, "Title", "ph Reading");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(15);
                columns.AddComponentParameter(16, "Property", "PhReadingRange");
                columns.AddComponentParameter(17, "Title", "pH Reading Range");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(18);
                columns.AddComponentParameter(19, "Property", "Iron");
                columns.AddComponentParameter(20, "Title", "Iron");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(21);
                columns.AddComponentParameter(22, "Property", "IronRange");
                columns.AddComponentParameter(23, "Title", "Iron Range");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(24);
                columns.AddComponentParameter(25, "Property", "Salinity");
                columns.AddComponentParameter(26, "Title", "Salinity");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(27);
                columns.AddComponentParameter(28, "Property", "Nitrite");
                columns.AddComponentParameter(29, "Title", "Nitrite");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(30);
                columns.AddComponentParameter(31, "Property", "NitriteRange");
                columns.AddComponentParameter(32, "Title", "Nitrite Range");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(33);
                columns.AddComponentParameter(34, "Property", "CMFilterS6970");
                columns.AddComponentParameter(35, "Title", "CM Filter S-6970");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(36);
                columns.AddComponentParameter(37, "Property", "CMFilterS6970Range");
                columns.AddComponentParameter(38, "Title", "CM Filter S-6970 Range");
                columns.CloseComponent();

                columns.OpenComponent<RadzenDataGridColumn<DailyAnalysisResult>>(39);
                columns.AddComponentParameter(40, "Property", "Date");
                columns.AddComponentParameter(41, "Title", "Date");
                // The cast is needed because the parameter is typed as a nullable SortOrder. The
                // grid is asked to start sorted by Date, newest first.
                columns.AddComponentParameter(42, "SortOrder", (SortOrder?)SortOrder.Descending);
                columns.AddComponentParameter(43, "Visible", ShowDateColumn);
                // Sorting and the column binding use the Date property, but the cell displays
                // DateUI with the "d" short-date format of the current culture.
                columns.AddAttribute(44, "Template", (RenderFragment<DailyAnalysisResult>)(item => cell =>
                {
                    cell.AddContent(45, $"{item.DateUI:d}");
                }));
                columns.CloseComponent();
            }));
            // Captures the rendered DailyDataGrid instance so callers can reach it through the
            // DailyDataGrid property.
            builder.AddComponentReferenceCapture(46, component => DailyDataGrid = (DailyDataGrid<DailyAnalysisResult, AnalysisResultDialog>)component);
            builder.CloseComponent();

            // The two closes match the inner "col" and outer "row" divs opened at the start, in
            // reverse order.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
