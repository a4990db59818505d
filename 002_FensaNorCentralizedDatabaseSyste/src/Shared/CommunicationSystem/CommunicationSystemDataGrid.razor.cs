/*
 * Wraps a DailyDataGrid of DailyCommunicationSystem rows, edited through
 * CommunicationSystemDialog, in a row and column div, and defines its Remark and Date columns. The
 * parent's parameters flow down: LoadData and DataChanged become the inner grid's LoadData and
 * OnItemsChanged callbacks, while Data is passed as Items and is replaced locally through
 * ItemsChanged. After rendering, the inner grid instance is stored in DailyDataGrid so the owner
 * can call into it.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CommunicationSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CommunicationSystem
{
    public class CommunicationSystemDataGrid : ComponentBase
    {
        [Parameter] public Collection<DailyCommunicationSystem> Data { get; set; } = null!;
        [Parameter] public EventCallback<Collection<DailyCommunicationSystem>> DataChanged { get; set; }
        [Parameter] public EventCallback<LoadDataArgs> LoadData { get; set; }
        [Parameter] public bool ShowRefreshButton { get; set; }
        [Parameter] public bool PagerAlwaysVisible { get; set; }
        [Parameter] public bool ShowDateColumn { get; set; }
        [Parameter] public DateTimeOffset? ReportDate { get; set; }
        /// <summary>
        /// Null until the reference capture runs after the first render, so it cannot be used
        /// before then, for example in OnInitialized.
        /// </summary>
        public DailyDataGrid<DailyCommunicationSystem, CommunicationSystemDialog> DailyDataGrid { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<DailyDataGrid<DailyCommunicationSystem, CommunicationSystemDialog>>(4);
            builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
            // Item changes raised by the inner grid are forwarded to the parent through
            // DataChanged.
            builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create<Collection<DailyCommunicationSystem>>(this, DataChanged));
            builder.AddComponentParameter(7, "ReportDate", ReportDate);
            builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
            builder.AddComponentParameter(9, "Items", Data);
            // Together with Items this forms a two-way binding, but the lambda only reassigns the
            // local Data property.
            builder.AddComponentParameter(10, "ItemsChanged",
                EventCallback.Factory.Create<Collection<DailyCommunicationSystem>>(this, value => Data = value));
            builder.AddAttribute(11, "Columns", (RenderFragment)(columns =>
            {
                columns.OpenComponent<RadzenDataGridColumn<DailyCommunicationSystem>>(12);
                columns.AddComponentParameter(13, "Property", "Remark");
                columns.AddComponentParameter(14, "Title", "Remark");
                columns.AddComponentParameter(15, "Width", "100px");
                columns.AddAttribute(16, "Template", (RenderFragment<DailyCommunicationSystem>)(item => content =>
                {
                    content.OpenElement(17, "span");
                    // pre-wrap keeps the line breaks of multi-line remarks visible in the cell;
                    // the dialog enters them in a ten-row text area.
                    content.AddAttribute(18, "style", "white-space:pre-wrap");
                    content.AddContent(19, item.Remark);
                    content.CloseElement();
                }));
                columns.CloseComponent();

                columns.AddMarkupContent(20, "\n                ");

                columns.OpenComponent<RadzenDataGridColumn<DailyCommunicationSystem>>(21);
                // Sorting and filtering use the Date property, while the cell template below shows
                // DateUI.
                columns.AddComponentParameter(22, "Property", "Date");
                columns.AddComponentParameter(23, "Title", "Date");
                columns.AddComponentParameter(24, "Width", "30px");
                // Rows start out sorted with the newest date first.
                columns.AddComponentParameter(25, "SortOrder", (SortOrder?)SortOrder.Descending);
                columns.AddComponentParameter(26, "Visible", ShowDateColumn);
                columns.AddAttribute(27, "Template", (RenderFragment<DailyCommunicationSystem>)(dailyCommunicationSystem => content =>
                {
                    // "{0:d}" is the short date pattern of the current culture, so the displayed
                    // text differs from one user culture to another.
                    content.AddContent(28, string.Format(CultureInfo.CurrentCulture, "{0:d}", dailyCommunicationSystem.DateUI));
                }));
                columns.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(29, value => DailyDataGrid = (DailyDataGrid<DailyCommunicationSystem, CommunicationSystemDialog>)value);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
