/*
 * Wraps a shared daily data grid for long-term override and inhibit records on alarms or trips,
 * building its markup in C# rather than Razor markup. The parent's parameters (data, load
 * callback, report date, pager and date-column flags) are passed to the inner DailyDataGrid.
 * Changes to its items come back through DataChanged and through direct assignment to Data.
 * BuildColumns defines the grid's columns through AddColumn, and PreWrapped and ShortDate render
 * the cell content. DailyDataGrid is set only by reference capture during rendering, so
 * ReloadAsync and CommonFilter need the component to have rendered at least once.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment
{
    public class LongTermOverridesAndInhibitsOnAlarmAndOrTripDataGrid : ComponentBase
    {
        [Parameter]
        public Collection<DailyLongTermOverridesInhibitsOnAlarmTrip> Data { get; set; }

        [Parameter]
        public EventCallback<Collection<DailyLongTermOverridesInhibitsOnAlarmTrip>> DataChanged { get; set; }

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
        /// Reads and writes go straight to the inner grid, so using this before the first render
        /// dereferences a null DailyDataGrid.
        /// </summary>
        public FensaNor.CentralizedDatabaseSystem.Models.CommonFilter CommonFilter { get => DailyDataGrid.CommonFilter; set => DailyDataGrid.CommonFilter = value; }

        public FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLongTermOverridesInhibitsOnAlarmTrip, LongTermOverridesInhibitsOnAlarmTripDialog> DailyDataGrid { get; set; }

        public Task ReloadAsync()
        {
            // The true argument is forwarded unchanged; its meaning is defined by
            // DailyDataGrid.ReloadAsync.
            return DailyDataGrid.ReloadAsync(true);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            // Sequence numbers 4 to 13 are fixed literals so the renderer can match each parameter
            // to the same one across re-renders.
            builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLongTermOverridesInhibitsOnAlarmTrip, LongTermOverridesInhibitsOnAlarmTripDialog>>(4);
            builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
            // OnItemsChanged passes item changes to the parent, while ItemsChanged below only
            // updates this component's own Data property.
            builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create<Collection<DailyLongTermOverridesInhibitsOnAlarmTrip>>(this, DataChanged));
            builder.AddComponentParameter(7, "ReportDate", ReportDate);
            builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
            // Highlighting is always off for this grid, whatever the parent sets.
            builder.AddComponentParameter(9, "RequiredHighlighting", false);
            builder.AddComponentParameter(10, "Items", Data);
            builder.AddComponentParameter(11, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyLongTermOverridesInhibitsOnAlarmTrip>>(this, value => Data = value));
            // The columns are passed as a render fragment, so they are built inside the inner
            // grid's column slot when it renders.
            builder.AddAttribute(12, "Columns", (RenderFragment)BuildColumns);
            // This callback is the only place DailyDataGrid is assigned.
            builder.AddComponentReferenceCapture(13, component => DailyDataGrid = (FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyLongTermOverridesInhibitsOnAlarmTrip, LongTermOverridesInhibitsOnAlarmTripDialog>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // These arguments become region sequence numbers, one per column. The work-order
            // column has no template, so the grid shows its property value as is.
            AddColumn(builder, 0, "TagName", "Tag Name", item => PreWrapped(item.TagName), frozen: true);
            AddColumn(builder, 1, "RaisedDate", "Raised Date", item => ShortDate(item.RaisedDateUI));
            AddColumn(builder, 2, "MaximoWorkOrder", "Maximo Work Order");
            AddColumn(builder, 3, "Location", "Location", item => PreWrapped(item.Location));
            AddColumn(builder, 4, "LongDescriptionRemark", "Long Description & Remark", item => PreWrapped(item.LongDescriptionRemark));
            // Visible is always passed here, so setting ShowDateColumn to false hides the column,
            // and rows sort by this column in descending order.
            AddColumn(builder, 5, "Date", "Date", item => ShortDate(item.DateUI), sortOrder: SortOrder.Descending, visible: ShowDateColumn);
        }

        private static void AddColumn(
            RenderTreeBuilder builder,
            int sequence,
            string property,
            string title,
            RenderFragment<DailyLongTermOverridesInhibitsOnAlarmTrip> template = null,
            bool frozen = false,
            SortOrder? sortOrder = null,
            bool? visible = null)
        {
            // The region gives each column its own sequence-number space, so the inner numbers 0
            // to 8 can repeat for every column without clashing.
            builder.OpenRegion(sequence);
            builder.OpenComponent<RadzenDataGridColumn<DailyLongTermOverridesInhibitsOnAlarmTrip>>(0);
            builder.AddComponentParameter(1, "CssClass", "center-grid-content");
            builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
            builder.AddComponentParameter(3, "Property", property);
            builder.AddComponentParameter(4, "Title", title);
            // Optional parameters are added only when given, so Radzen's own defaults apply
            // otherwise.
            if (frozen)
            {
                builder.AddComponentParameter(5, "Frozen", true);
            }
            if (sortOrder.HasValue)
            {
                builder.AddComponentParameter(6, "SortOrder", sortOrder);
            }
            if (visible.HasValue)
            {
                builder.AddComponentParameter(7, "Visible", visible.Value);
            }
            if (template != null)
            {
                builder.AddAttribute(8, "Template", template);
            }
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private static RenderFragment PreWrapped(object text) => builder =>
        {
            builder.OpenElement(0, "p");
            // Pre-wrap keeps line breaks and runs of spaces in multi-line text such as remarks.
            builder.AddAttribute(1, "style", "white-space:pre-wrap");
            builder.AddContent(2, text);
            builder.CloseElement();
        };

        private static RenderFragment ShortDate(object value) => builder =>
        {
            // The "d" format gives the current culture's short date pattern, and a null value
            // formats as an empty string.
            builder.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", value));
        };
    }
}
