/*
 * Shows daily life boat records in a shared DailyDataGrid<DailyLifeBoat, LifeBoatDialog>. The grid
 * receives the record collection, the parent's load and change callbacks, and six column
 * definitions. Data is two-way bound to the grid's Items, and OnItemsChanged is routed to
 * DataChanged, so the parent also receives each new collection. After rendering, the inner grid is
 * captured into DailyDataGrid. CommonFilter and ReloadAsync both go through that reference, so
 * they need at least one completed render first.
 */
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments;
using Radzen;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment
{
    public class LifeBoatsDataGrid : ComponentBase
    {
        /// <summary>
        /// The life boat records shown by the grid. When the grid raises ItemsChanged, this
        /// property is reassigned here, separately from the DataChanged notification to the parent.
        /// </summary>
        [Parameter]
        public System.Collections.ObjectModel.Collection<DailyLifeBoat> Data { get; set; } = default!;
        [Parameter]
        public EventCallback<System.Collections.ObjectModel.Collection<DailyLifeBoat>> DataChanged { get; set; }

        /// <summary>
        /// Passed to the inner grid as its LoadData callback; this component does no loading
        /// itself.
        /// </summary>
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }

        [Parameter]
        public bool ShowRefreshButton { get; set; }

        [Parameter]
        public bool PagerAlwaysVisible { get; set; }

        /// <summary>
        /// Passed unchanged to the inner grid as ReportDate.
        /// </summary>
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

        /// <summary>
        /// Sets only the Visible flag of the Date column; the column is still defined when it is
        /// hidden.
        /// </summary>
        [Parameter]
        public bool ShowDateColumn { get; set; }

        /// <summary>
        /// Reads and writes go straight to the inner grid, with no local copy. Before the grid
        /// reference is captured, DailyDataGrid is still null, so this must not be used until after
        /// the first render.
        /// </summary>
        public CommonFilter CommonFilter
        {
            get => DailyDataGrid.CommonFilter;
            set => DailyDataGrid.CommonFilter = value;
        }

        /// <summary>
        /// Set by the reference capture at the end of BuildRenderTree; it stays null until the
        /// inner grid has rendered once.
        /// </summary>
        public DailyDataGrid<DailyLifeBoat, LifeBoatDialog> DailyDataGrid { get; set; } = default!;

        /// <summary>
        /// Delegates to the inner grid's ReloadAsync with the argument true. It has the same
        /// first-render precondition as CommonFilter.
        /// </summary>
        public Task ReloadAsync() => DailyDataGrid.ReloadAsync(true);

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "row");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "col");
            __builder.OpenComponent<DailyDataGrid<DailyLifeBoat, LifeBoatDialog>>(4);
            __builder.AddComponentParameter(5, "LoadData", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<LoadDataArgs>(this, LoadData)));
            // OnItemsChanged is wired to the parent's DataChanged, while ItemsChanged two lines
            // below updates the local Data. This way both this component and its parent receive
            // the new collection.
            __builder.AddComponentParameter(6, "OnItemsChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.ObjectModel.Collection<DailyLifeBoat>>(this, DataChanged)));
            __builder.AddComponentParameter(7, "ReportDate", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ReportDate));
            __builder.AddComponentParameter(8, "PagerAlwaysVisible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PagerAlwaysVisible));
            __builder.AddComponentParameter(9, "Items", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Data));
            __builder.AddComponentParameter(10, "ItemsChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.ObjectModel.Collection<DailyLifeBoat>>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Data = __value, Data))));
            __builder.AddAttribute(11, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Frozen keeps the name column fixed in place while the other columns scroll
                // horizontally.
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(12);
                __builder2.AddComponentParameter(13, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(14, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(15, "Property", "LifeBoatName");
                __builder2.AddComponentParameter(16, "Title", "Life Boat Name");
                __builder2.AddComponentParameter(17, "Frozen", true);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(18, "\n                ");
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(19);
                __builder2.AddComponentParameter(20, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(21, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(22, "Property", "Status");
                __builder2.AddComponentParameter(23, "Title", "Status");
                // Status cells are drawn by StatusGridColumnTemplate from the row's status string,
                // not as plain text.
                __builder2.AddAttribute(24, "Template", (Microsoft.AspNetCore.Components.RenderFragment<DailyLifeBoat>)((item) => (__builder3) =>
                {
                    __builder3.OpenComponent<StatusGridColumnTemplate>(25);
                    __builder3.AddComponentParameter(26, "Status", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(item.Status));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(27, "\n                ");
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(28);
                __builder2.AddComponentParameter(29, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(30, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(31, "Property", "StartDate");
                __builder2.AddComponentParameter(32, "Title", "Start Date");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(33, "\n                ");
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(34);
                __builder2.AddComponentParameter(35, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(36, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(37, "Property", "NTD");
                __builder2.AddComponentParameter(38, "Title", "NTD");
                // This column starts sorted in descending order. Its Property is NTD, but each
                // cell shows NTDDateUI in the "d" short date format. A null NTDDateUI shows as an
                // empty cell, because string.Format renders a null argument as empty text.
                __builder2.AddComponentParameter(39, "SortOrder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<SortOrder?>(SortOrder.Descending));
                __builder2.AddAttribute(40, "Template", (Microsoft.AspNetCore.Components.RenderFragment<DailyLifeBoat>)((item) => (__builder3) =>
                {
                    __builder3.AddContent(41, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:d}", item.NTDDateUI));
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(42, "\n                ");
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(43);
                __builder2.AddComponentParameter(44, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(45, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(46, "Property", "Remark");
                __builder2.AddComponentParameter(47, "Title", "Remarks");
                __builder2.AddAttribute(48, "Template", (Microsoft.AspNetCore.Components.RenderFragment<DailyLifeBoat>)((item) => (__builder3) =>
                {
                    __builder3.OpenElement(49, "p");
                    // pre-wrap keeps the line breaks and spacing of multi-line remarks typed into
                    // the dialog's text area.
                    __builder3.AddAttribute(50, "style", "white-space:pre-wrap");
                    __builder3.AddContent(51, item.Remark);
                    __builder3.CloseElement();
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(52, "\n                ");
                __builder2.OpenComponent<RadzenDataGridColumn<DailyLifeBoat>>(53);
                __builder2.AddComponentParameter(54, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(55, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(56, "Property", "Date");
                __builder2.AddComponentParameter(57, "Title", "Date");
                // Also starts sorted in descending order, and its visibility follows
                // ShowDateColumn. Cells format DateUI as a short date, so the current culture
                // decides the order, for example day first or month first.
                __builder2.AddComponentParameter(58, "SortOrder", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<SortOrder?>(SortOrder.Descending));
                __builder2.AddComponentParameter(59, "Visible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowDateColumn));
                __builder2.AddAttribute(60, "Template", (Microsoft.AspNetCore.Components.RenderFragment<DailyLifeBoat>)((item) => (__builder3) =>
                {
                    __builder3.AddContent(61, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
                }));
                __builder2.CloseComponent();
            }));
            // Stores the rendered inner grid in DailyDataGrid; CommonFilter and ReloadAsync depend
            // on this assignment.
            __builder.AddComponentReferenceCapture(62, (__value) => {
DailyDataGrid = (FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HealthSafetyEnvironments.DailyLifeBoat, FensaNor.CentralizedDatabaseSystem.Shared.HealthSafetyAndEnvironment.LifeBoatDialog>)__value;
            }
            );
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
