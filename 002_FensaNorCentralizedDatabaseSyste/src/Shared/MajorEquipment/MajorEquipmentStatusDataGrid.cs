/*
 * Shows the daily major-equipment status records in a Radzen grid by hosting the shared
 * DailyDataGrid, closed over that record type and MajorEquipmentStatusDialog, and by supplying its
 * four column definitions. Parent parameters flow down unchanged: Data becomes the grid's Items,
 * and LoadData, ReportDate and PagerAlwaysVisible are forwarded. Item changes flow back two ways,
 * into Data and out through DataChanged. The inner grid is captured as a component reference while
 * rendering. CommonFilter and ReloadAsync act on that captured instance, so both work only after
 * the first render has created it.
 */
using Microsoft.AspNetCore.Components;
using Radzen;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.MajorEquipment
{
    public class MajorEquipmentStatusDataGrid : ComponentBase
    {
        /// <summary>
        /// Two-way bound collection. It seeds the inner grid's Items on every render and is
        /// overwritten whenever that grid raises ItemsChanged.
        /// </summary>
        [Parameter]
        public Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus> Data { get; set; }
        /// <summary>
        /// Forwarded as the inner grid's OnItemsChanged, so the parent gets a change event on top
        /// of the local Data update done through ItemsChanged.
        /// </summary>
        [Parameter]
        public EventCallback<Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>> DataChanged { get; set; }

        /// <summary>
        /// Parent-supplied loader, rewrapped with this component as receiver and passed on as the
        /// inner grid's LoadData; the LoadDataArgs it receives are produced by the inner grid.
        /// </summary>
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }

        [Parameter]
        public bool ShowRefreshButton { get; set; }

        [Parameter]
        public bool PagerAlwaysVisible { get; set; }

        /// <summary>
        /// Controls only whether the Date column is visible. The Name, Status and Remark columns
        /// are declared on every render.
        /// </summary>
        [Parameter]
        public bool ShowDateColumn { get; set; }

        /// <summary>
        /// Forwarded to the inner grid as ReportDate; nothing else in this component reads it.
        /// </summary>
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }

        /// <summary>
        /// Pure pass-through to the captured grid. Reading or writing it before the first render
        /// dereferences a null DailyDataGrid and throws NullReferenceException.
        /// </summary>
        public FensaNor.CentralizedDatabaseSystem.Models.CommonFilter CommonFilter { get => DailyDataGrid.CommonFilter; set => DailyDataGrid.CommonFilter = value; }

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, not through a parameter, and null
        /// until the inner grid has been instantiated.
        /// </summary>
        public FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus, MajorEquipmentStatusDialog> DailyDataGrid { get; set; }

        /// <summary>
        /// Delegates to the captured grid with the argument true, under the same after-first-render
        /// precondition as CommonFilter.
        /// </summary>
        public Task ReloadAsync()
        {
            return DailyDataGrid.ReloadAsync(true);
        }

        /// <summary>
        /// Wraps the inner grid in a row/col div pair. The integer first arguments are sequence
        /// numbers that Blazor's diffing uses to match frames across renders, so each must stay
        /// unique within this method and keep its relative order when markup is added or moved.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "row");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "col");
            __builder.OpenComponent<FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus, MajorEquipmentStatusDialog>>(4);
            __builder.AddComponentParameter(5, "LoadData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Radzen.LoadDataArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Radzen.LoadDataArgs>(this, LoadData)));
            // OnItemsChanged notifies the parent, while ItemsChanged below keeps the local Data in
            // step, so the parent gets both a bound copy and an event.
            __builder.AddComponentParameter(6, "OnItemsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(this, DataChanged)));
            __builder.AddComponentParameter(7, "ReportDate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.DateTimeOffset>>(ReportDate));
            __builder.AddComponentParameter(8, "PagerAlwaysVisible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(PagerAlwaysVisible));
            __builder.AddComponentParameter(9, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(Data));
            // Acts as a binding of Items to Data: when the grid publishes a new collection, the
            // lambda stores it in Data and this component rerenders with it.
            __builder.AddComponentParameter(10, "ItemsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<System.Collections.ObjectModel.Collection<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(this, __value => Data = __value, Data))));
            // Column definitions passed as one RenderFragment; the grid lays them out in
            // declaration order: Name, Status, Remark, Date.
            __builder.AddAttribute(11, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // The Name column is frozen so it stays in view during horizontal scrolling. It is
                // excluded from filtering and from the column picker, so users can neither filter
                // by it nor hide it.
                __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(12);
                __builder2.AddComponentParameter(13, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(14, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(15, "Property", "MajorEquipmentName");
                __builder2.AddComponentParameter(16, "Filterable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.AddComponentParameter(17, "Title", "Name");
                __builder2.AddComponentParameter(18, "Frozen", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
                __builder2.AddComponentParameter(19, "Pickable", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(false));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\n                ");
                __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(21);
                __builder2.AddComponentParameter(22, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(23, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(24, "Property", "Status");
                __builder2.AddComponentParameter(25, "Title", "Status");
                // Status cells are drawn by StatusGridColumnTemplate, which receives only the
                // row's raw Status string. The column stays bound to Status for sorting.
                __builder2.AddAttribute(26, "Template", (Microsoft.AspNetCore.Components.RenderFragment<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>)((item) => (__builder3) => {
                    __builder3.OpenComponent<StatusGridColumnTemplate>(27);
                    __builder3.AddComponentParameter(28, "Status", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(item.Status));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(29, "\n                ");
                __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(30);
                __builder2.AddComponentParameter(31, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(32, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(33, "Property", "Remark");
                __builder2.AddComponentParameter(34, "Title", "Remark");
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(35, "\n                ");
                __builder2.OpenComponent<Radzen.Blazor.RadzenDataGridColumn<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>>(36);
                __builder2.AddComponentParameter(37, "CssClass", "center-grid-content");
                __builder2.AddComponentParameter(38, "HeaderCssClass", "center-grid-title");
                __builder2.AddComponentParameter(39, "Property", "Date");
                __builder2.AddComponentParameter(40, "Title", "Date");
                // The grid starts sorted by Date, newest first; no other column sets an initial
                // sort order.
                __builder2.AddComponentParameter(41, "SortOrder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Radzen.SortOrder?>(Radzen.SortOrder.Descending));
                __builder2.AddComponentParameter(42, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(ShowDateColumn));
                __builder2.AddAttribute(43, "Template", (Microsoft.AspNetCore.Components.RenderFragment<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus>)((item) => (__builder3) => {
                    // Shows DateUI rather than the bound Date property, in the current culture's
                    // short date pattern. The displayed text therefore varies by culture, while
                    // sorting still goes by Date.
                    __builder3.AddContent(44, string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Runs once the inner grid instance exists and stores it, which is what makes
            // ReloadAsync and CommonFilter usable.
            __builder.AddComponentReferenceCapture(45, (__value) => {
                DailyDataGrid = (FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.MajorEquipmentStatuses.DailyMajorEquipmentStatus, MajorEquipmentStatusDialog>)__value;
            }
            );
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
