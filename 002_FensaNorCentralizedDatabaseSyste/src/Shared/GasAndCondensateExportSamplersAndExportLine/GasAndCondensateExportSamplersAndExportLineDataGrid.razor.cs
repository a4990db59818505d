/*
 * Renders a Blazor component in code that wraps a generic DailyDataGrid for daily gas and
 * condensate export sampler and export line records. It passes the parent's load callback, report
 * date and pager setting to the inner grid, along with a fixed set of thirteen column definitions.
 * It captures a reference to the inner grid so that ReloadAsync and CommonFilter can forward to
 * it. That reference exists only after the first render, so those members must not be used before
 * then.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Models;
using Radzen;
using Radzen.Blazor;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.GasCondensateExportSamplerAndExportLines;

namespace FensaNor.CentralizedDatabaseSystem.Shared.GasAndCondensateExportSamplersAndExportLine
{
    public class GasAndCondensateExportSamplersAndExportLineDataGrid : ComponentBase
    {
        /// <summary>
        /// Method used to loads data.
        /// </summary>
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }

        /// <summary>
        /// Parameter to show refresh button on the datagrid
        /// </summary>
        [Parameter]
        public bool ShowRefreshButton { get; set; } = false;

        /// <summary>
        /// Parameter to always show the pager on datagrid
        /// </summary>
        [Parameter]
        public bool PagerAlwaysVisible { get; set; } = false;

        /// <summary>
        /// Parameter to show the Date column on the datagrid
        /// </summary>
        [Parameter]
        public bool ShowDateColumn { get; set; }

        /// <summary>
        /// Passed unchanged to the inner grid on every render.
        /// </summary>
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

        /// <summary>
        /// Reads and writes the inner grid's filter directly. DailyDataGrid is null until the
        /// reference is captured, so this property fails if used before the first render.
        /// </summary>
        public CommonFilter CommonFilter 
        { get => DailyDataGrid.CommonFilter; set => DailyDataGrid.CommonFilter = value; }

        /// <summary>
        /// Assigned by the component reference capture in BuildRenderTree, not by a parent.
        /// </summary>
        public DailyDataGrid<DailyGasCondensateExportSamplerAndExportLine, GasCondensateExportSamplerAndExportLineDialog> DailyDataGrid { get; set; } = default!;

        /// <summary>
        /// Method invoked to refresh data.
        /// </summary>
        public async Task ReloadAsync()
        {
            // Forwards to the inner grid, passing true to its ReloadAsync.
            await DailyDataGrid.ReloadAsync(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants so Blazor's diffing can match each element and
            // attribute between renders.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.OpenComponent<DailyDataGrid<DailyGasCondensateExportSamplerAndExportLine, GasCondensateExportSamplerAndExportLineDialog>>(4);
            // Hands the parent's LoadData callback to the inner grid, so the grid's load requests
            // reach the parent's handler.
            builder.AddAttribute(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
            builder.AddAttribute(6, "ReportDate", ReportDate);
            builder.AddAttribute(7, "PagerAlwaysVisible", PagerAlwaysVisible);
            // The method group becomes a RenderFragment, so the column list is rebuilt every time
            // the inner grid renders its columns.
            builder.AddAttribute(8, "Columns", (RenderFragment)BuildColumns);
            // Runs after the inner component is created and stores it for ReloadAsync and
            // CommonFilter.
            builder.AddComponentReferenceCapture(9, value =>
                DailyDataGrid = (DailyDataGrid<DailyGasCondensateExportSamplerAndExportLine, GasCondensateExportSamplerAndExportLineDialog>)value);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            AddDateColumn(builder, 0, "LastPiggingDate", "Last Pigging Date", item => item.LastPiggingDateUI);
            AddDateColumn(builder, 1, "NextPiggingDate", "Next Pigging Date", item => item.NextPiggingDateUI);
            AddColumn(builder, 2, "TrunkLinePressure", "Trunk Line Pressure");
            AddColumn(builder, 3, "PV2901SP", "PV-2901 SP");
            AddColumn(builder, 4, "GasSamplerId", "Gas Sampler Id");
            AddDateColumn(builder, 5, "LastChangeOut", "Last Change Out", item => item.LastChangeOutDateUI);
            AddColumn(builder, 6, "GasSamplerContent", "Gas Sampler Content (ml)");
            AddDateColumn(builder, 7, "NextChangeOut", "Next Change Out", item => item.NextChangeOutDateUI);
            AddColumn(builder, 8, "CondySamplerId", "Condy Sampler Id");
            AddDateColumn(builder, 9, "LastSampling", "Last Sampling", item => item.LastSamplingDateUI);
            AddColumn(builder, 10, "CondySamplerContent", "Condy Sampler Content (ml)");
            // NextSampling and Date both get a descending sort order; every other column keeps the
            // grid's default sorting.
            AddDateColumn(builder, 11, "NextSampling", "Next Sampling", item => item.NextSamplingDateUI, SortOrder.Descending);
            AddDateColumn(builder, 12, "Date", "Date", item => item.DateUI, SortOrder.Descending);
        }

        private static void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title)
        {
            // Each column gets its own region, so the inner sequence numbers can start again at 0
            // for every column without clashing.
            builder.OpenRegion(sequence);
            // No Template is set here, so the grid shows the named property with its own
            // formatting.
            builder.OpenComponent<RadzenDataGridColumn<DailyGasCondensateExportSamplerAndExportLine>>(0);
            builder.AddAttribute(1, "Property", property);
            builder.AddAttribute(2, "Title", title);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddDateColumn(RenderTreeBuilder builder, int sequence, string property, string title,
            Func<DailyGasCondensateExportSamplerAndExportLine, object?> value, SortOrder? sortOrder = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenDataGridColumn<DailyGasCondensateExportSamplerAndExportLine>>(0);
            builder.AddAttribute(1, "Property", property);
            builder.AddAttribute(2, "Title", title);
            // SortOrder is added only when a value is given, which leaves the grid's default
            // unchanged for other columns.
            if (sortOrder.HasValue)
            {
                builder.AddAttribute(3, "SortOrder", sortOrder);
            }
            // ShowDateColumn hides only the Date column; the pigging, change-out and sampling
            // dates stay visible.
            builder.AddAttribute(4, "Visible", property != "Date" || ShowDateColumn);
            builder.AddAttribute(5, "Template", (RenderFragment<DailyGasCondensateExportSamplerAndExportLine>)(item => content =>
                content.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", value(item)))));
            builder.CloseComponent();
            builder.CloseRegion();
        }
    }
}
