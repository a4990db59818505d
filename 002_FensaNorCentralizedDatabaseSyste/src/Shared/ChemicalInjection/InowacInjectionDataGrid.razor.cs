/*
 * Wraps a daily injection grid in a row/column div pair and forwards this component's parameters
 * to a generic DailyDataGrid that is paired with InowacInjectionDialog. The inner grid's columns
 * come from the static ColumnDefinitions table, plus a trailing Date column. Item changes flow two
 * ways: the inner ItemsChanged writes straight into Data, while OnItemsChanged is routed to the
 * parent's DataChanged callback. A reference to the inner grid is kept in DailyDataGrid after
 * rendering.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ChemicalInjection
{
    public class InowacInjectionDataGrid : ComponentBase
    {
        /// <summary>
        /// Each tuple becomes one column in this order. Property is passed as a string, so it must
        /// match a property name on DailyInowacInjection or the column has nothing to bind to. The
        /// table is internal and static, so it is shared by all instances and can be read elsewhere
        /// in the assembly.
        /// </summary>
        internal static readonly (string Property, string Title)[] ColumnDefinitions =
        {
            ("YesterdayLevel", "Yesterday's Level (2400 hrs)"),
            ("TodayLevel", "Today's Level (2400 hrs)"),
            ("LevelDrop", "Level Drop"),
            ("Target", "Target"),
            ("ActualInjection", "Actual Injection"),
            ("P1InletV2400V2500Target", "P1-Inlet-V2400/V2500 Target"),
            ("P1InletV2400V2500Actual", "P1-Inlet-V2400/V2500 Actual"),
            ("P1InletV2400V2500Deviation", "P1-Inlet-V2400/V2500 Deviation"),
            ("P2AInletV2430Target", "P2A-Inlet-V2430 Target"),
            ("P2AInletV2430Actual", "P2A-Inlet-V2430 Actual"),
            ("P2AInletV2430Deviation", "P2A-Inlet-V2430 Deviation"),
            ("P3AInletV2200Target", "P3A-Inlet-V2200 Target"),
            ("P3AInletV2200Actual", "P3A-Inlet-V2200 Actual"),
            ("P3AInletV2200Deviation", "P3A-Inlet-V2200 Deviation"),
            ("P2BInletV2530Target", "P2B-Inlet-V2530 Target"),
            ("P2BInletV2530Actual", "P2B-Inlet-V2530 Actual"),
            ("P2BInletV2530Deviation", "P2B-Inlet-V2530 Deviation"),
            ("P3BInletV2200Target", "P3B-Inlet-V2200 Target"),
            ("P3BInletV2200Actual", "P3B-Inlet-V2200 Actual"),
            ("P3BInletV2200Deviation", "P3B-Inlet-V2200 Deviation"),
            ("TotalInjectionTarget", "Total Injection Target"),
            ("TotalInjectionActual", "Total Injection Actual"),
            ("TotalInjectionDeviation", "Total Injection Deviation"),
            ("ToteTank", "Tote Tank"),
            ("Stock", "Stock (Drums)"),
        };

        [Parameter]
        public Collection<DailyInowacInjection> Data { get; set; }

        [Parameter]
        public EventCallback<Collection<DailyInowacInjection>> DataChanged { get; set; }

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
        /// Assigned by the reference capture in BuildRenderTree, so it stays null until the
        /// component has rendered once despite the default! initializer.
        /// </summary>
        public DailyDataGrid<DailyInowacInjection, InowacInjectionDialog> DailyDataGrid { get; set; } = default!;

        /// <summary>
        /// Sequence numbers are literal constants because Blazor's diffing matches frames by them;
        /// they must stay fixed for each source position rather than be computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");

            builder.OpenComponent<DailyDataGrid<DailyInowacInjection, InowacInjectionDialog>>(4);
            // Passing this as the receiver re-wraps the parent's callback so that invoking it from
            // the inner grid goes through this component.
            builder.AddComponentParameter(5, "LoadData", EventCallback.Factory.Create<LoadDataArgs>(this, LoadData));
            builder.AddComponentParameter(6, "OnItemsChanged", EventCallback.Factory.Create<Collection<DailyInowacInjection>>(this, DataChanged));
            builder.AddComponentParameter(7, "ReportDate", ReportDate);
            builder.AddComponentParameter(8, "PagerAlwaysVisible", PagerAlwaysVisible);
            builder.AddComponentParameter(9, "Items", Data);
            // This callback only replaces Data locally and does not raise DataChanged; the parent
            // learns of changes through OnItemsChanged above.
            builder.AddComponentParameter(10, "ItemsChanged", EventCallback.Factory.Create<Collection<DailyInowacInjection>>(this, (Collection<DailyInowacInjection> value) => Data = value));
            builder.AddAttribute(11, "Columns", (RenderFragment)RenderColumns);
            // The capture delivers the component as object, so the cast must match the generic
            // arguments of OpenComponent above.
            builder.AddComponentReferenceCapture(12, component => DailyDataGrid = (DailyDataGrid<DailyInowacInjection, InowacInjectionDialog>)component);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The loop reuses sequence numbers 0 to 2 on every iteration, which is allowed because
        /// they come from the same source position.
        /// </summary>
        private void RenderColumns(RenderTreeBuilder builder)
        {
            foreach (var (property, title) in ColumnDefinitions)
            {
                builder.OpenComponent<RadzenDataGridColumn<DailyInowacInjection>>(0);
                builder.AddComponentParameter(1, "Property", property);
                builder.AddComponentParameter(2, "Title", title);
                builder.CloseComponent();
            }

            // The Date column is always added after the table columns; ShowDateColumn only toggles
            // its Visible flag, and it starts sorted newest first.
            builder.OpenComponent<RadzenDataGridColumn<DailyInowacInjection>>(3);
            builder.AddComponentParameter(4, "Property", "Date");
            builder.AddComponentParameter(5, "Title", "Date");
            builder.AddComponentParameter(6, "SortOrder", (SortOrder?)SortOrder.Descending);
            builder.AddComponentParameter(7, "Visible", ShowDateColumn);
            // The cell shows item.DateUI rather than the bound Date property, formatted with the
            // current culture's short date pattern ("d").
            builder.AddAttribute(8, "Template", (RenderFragment<DailyInowacInjection>)(item => itemBuilder =>
                itemBuilder.AddContent(0, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI))));
            builder.CloseComponent();
        }
    }
}
