/*
 * Shows daily loss-of-primary-containment incident counts in a grid by wrapping the shared
 * DailyDataGrid and supplying its column set. BuildRenderTree forwards the parent's loading, data
 * and display parameters to DailyDataGrid and captures a reference to the rendered instance.
 * CommonFilter and ReloadAsync go through that reference, so both are usable only after the first
 * render has assigned it. BuildColumns adds six fixed count columns and a frozen date column.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment
{
    public class LossOfPrimaryContainmentIncidentDataGrid : ComponentBase
    {
        /// <summary>
        /// Each pair is a property name on DailyLossOfPrimaryContainmentIncident and its column
        /// header. The order here sets the on-screen column order.
        /// </summary>
        private static readonly (string Property, string Title)[] LopcColumns =
        {
            ("MajorLOPC", "Major LOPC"),
            ("LastMajorLOPC", "Last Major LOPC"),
            ("MinorLOPC", "Minor LOPC"),
            ("LastMinorLOPC", "Last Minor LOPC"),
            ("OtherLOPC", "Other LOPC"),
            ("LastOtherLOPC", "Last Other LOPC"),
        };

        [Parameter] public Collection<DailyLossOfPrimaryContainmentIncident> Data { get; set; }
        [Parameter] public EventCallback<Collection<DailyLossOfPrimaryContainmentIncident>> DataChanged { get; set; }
        [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
        [Parameter] public bool ShowRefreshButton { get; set; }
        [Parameter] public bool PagerAlwaysVisible { get; set; }
        [Parameter] public bool ShowDateColumn { get; set; }
        [Parameter] public DateTimeOffset? ReportDate { get; set; }
        /// <summary>
        /// No storage of its own: reads and writes go directly to the captured grid, so use before
        /// the first render dereferences null.
        /// </summary>
        public CommonFilter CommonFilter
        {
            get => DailyDataGrid.CommonFilter;
            set => DailyDataGrid.CommonFilter = value;
        }
        public DailyDataGrid<DailyLossOfPrimaryContainmentIncident, LossOfPrimaryContainmentIncidentDialog> DailyDataGrid { get; set; }
        public Task ReloadAsync() => DailyDataGrid.ReloadAsync(true);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<DailyDataGrid<DailyLossOfPrimaryContainmentIncident, LossOfPrimaryContainmentIncidentDialog>>(4);
            builder.AddComponentParameter(5, "LoadData", LoadData);
            // The parent's DataChanged is given to the grid as OnItemsChanged, so the parent
            // learns of changes through that callback and not through ItemsChanged below.
            builder.AddComponentParameter(6, "OnItemsChanged", DataChanged);
            builder.AddComponentParameter(7, "ReportDate", ReportDate);
            builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
            builder.AddComponentParameter(9, "Items", Data);
            builder.AddComponentParameter(10, "ItemsChanged",
                EventCallback.Factory.Create<Collection<DailyLossOfPrimaryContainmentIncident>>(this, value => { Data = value; }));
            builder.AddComponentParameter(11, "Columns", (RenderFragment)BuildColumns);
            // Assigned on each render with the current grid instance. This is what CommonFilter,
            // DailyDataGrid and ReloadAsync rely on.
            builder.AddComponentReferenceCapture(12, value =>
                DailyDataGrid = (DailyDataGrid<DailyLossOfPrimaryContainmentIncident, LossOfPrimaryContainmentIncidentDialog>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // The loop reuses sequence numbers 0 to 2 for each column, which Blazor allows for
            // repeated content inside a loop.
            foreach (var (property, title) in LopcColumns)
            {
                builder.OpenComponent<RadzenDataGridColumn<DailyLossOfPrimaryContainmentIncident>>(0);
                builder.AddComponentParameter(1, "Property", property);
                builder.AddComponentParameter(2, "Title", title);
                builder.CloseComponent();
            }

            // Sorting and filtering use the Date property, but the cell displays DateUI through
            // the template below.
            builder.OpenComponent<RadzenDataGridColumn<DailyLossOfPrimaryContainmentIncident>>(3);
            builder.AddComponentParameter(4, "Property", "Date");
            builder.AddComponentParameter(5, "Title", "Date");
            // Descending order puts the newest day first when the grid first loads.
            builder.AddComponentParameter(6, "SortOrder", (SortOrder?)SortOrder.Descending);
            // When hidden, the column is still declared, so its default descending sort stays
            // defined.
            builder.AddComponentParameter(7, "Visible", ShowDateColumn);
            builder.AddComponentParameter(8, "Frozen", true);
            builder.AddComponentParameter(9, "Template", (RenderFragment<DailyLossOfPrimaryContainmentIncident>)(item => dateBuilder =>
                dateBuilder.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI))));
            builder.CloseComponent();
        }
    }
}
