/*
 * Edit form for one DailySK10Production record, rendered inside the shared DailyDialog.
 * DailyDialog receives the item, the custom columns, the menu action and the viewing flag, and
 * takes the field rows built here as its child content. Each input binds two-way directly onto
 * Item through Value, ValueChanged and ValueExpression, so edits change the object the parent
 * passed in. In view mode every input is disabled. The date is also locked whenever the record's
 * Id is positive.
 */
using System.Linq.Expressions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyProductions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using OneOf;
using Radzen;
using Radzen.Blazor;
using ViewODataService.Brinotro.Service.View.Domain.Templates;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DailyProduction;

public class ProductionSK10Dialog : ComponentBase, IDailyDialog<DailySK10Production>
{
    [Parameter] public DailySK10Production Item { get; set; }
    /// <summary>
    /// An integer that is compared against Commons.MenuAction values. In this class only the View
    /// value changes behaviour.
    /// </summary>
    [Parameter] public int MenuAction { get; set; }

    /// <summary>
    /// Recomputed on each read, so a new MenuAction parameter takes effect at the next render.
    /// </summary>
    bool isViewing => MenuAction == (int)Commons.MenuAction.View;

    [Parameter] public IEnumerable<CustomColumn> CustomColumns { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Item must be non-null at render time, because BuildFields reads its properties directly.
        builder.OpenComponent<DailyDialog<DailySK10Production>>(0);
        builder.AddAttribute(1, "Item", Item);
        builder.AddAttribute(2, "CustomColumns", CustomColumns);
        builder.AddAttribute(3, "MenuAction", MenuAction);
        builder.AddAttribute(4, "IsViewing", isViewing);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildFields);
        builder.CloseComponent();
    }

    /// <summary>
    /// All four rows share the same layout: a vertically centred label in a four-column cell, the
    /// input in an eight-column cell, and vertical padding on the row.
    /// </summary>
    private void BuildFields(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row py-2");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(4);
        builder.AddAttribute(5, "class", "dialogTextSize");
        builder.AddAttribute(6, "Text", "SK10 Cumulative Gas Export (MMscf)");
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-8");
        // The nullable decimal lets the field stay empty, so clearing the input stores null rather
        // than zero.
        builder.OpenComponent<RadzenNumeric<decimal?>>(9);
        builder.AddAttribute(10, "Name", "SK10CumulativeGasExport");
        builder.AddAttribute(11, "class", "w-100");
        builder.AddAttribute(12, "Disabled", isViewing);
        builder.AddAttribute(13, "Placeholder", "Enter SK10 cumulative gas export (MMscf) ...");
        builder.AddAttribute(14, "id", "SK10CumulativeGasExport");
        builder.AddAttribute(15, "Value", Item.SK10CumulativeGasExport);
        // The callback writes directly onto Item. The ValueExpression identifies the same property
        // so that an enclosing edit context can track and validate the field.
        builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Item.SK10CumulativeGasExport = value));
        builder.AddAttribute(17, "ValueExpression", (Expression<Func<decimal?>>)(() => Item.SK10CumulativeGasExport));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "row py-2");
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(22);
        builder.AddAttribute(23, "class", "dialogTextSize");
        builder.AddAttribute(24, "Text", "SK10 Gas Export GODC Plan (MMscfd)");
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "col-8");
        // This row is built the same way as the cumulative export row, but it binds the GODC plan
        // rate in MMscfd.
        builder.OpenComponent<RadzenNumeric<decimal?>>(27);
        builder.AddAttribute(28, "Name", "SK10GasExportGODCPlan");
        builder.AddAttribute(29, "class", "w-100");
        builder.AddAttribute(30, "Disabled", isViewing);
        builder.AddAttribute(31, "Placeholder", "Enter SK10 gas export GODC plan (MMscfd) ...");
        builder.AddAttribute(32, "id", "SK10GasExportGODCPlan");
        builder.AddAttribute(33, "Value", Item.SK10GasExportGODCPlan);
        builder.AddAttribute(34, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, value => Item.SK10GasExportGODCPlan = value));
        builder.AddAttribute(35, "ValueExpression", (Expression<Func<decimal?>>)(() => Item.SK10GasExportGODCPlan));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(36, "div");
        builder.AddAttribute(37, "class", "row py-2");
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(40);
        builder.AddAttribute(41, "class", "dialogTextSize");
        builder.AddAttribute(42, "Text", "Remark");
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(43, "div");
        builder.AddAttribute(44, "class", "col-8");
        // A text area allows multi-line remarks, and the grid's remark column keeps their line
        // breaks when it displays them.
        builder.OpenComponent<RadzenTextArea>(45);
        builder.AddAttribute(46, "Name", "SK10GasExportGODCPlanRemark");
        builder.AddAttribute(47, "class", "w-100");
        builder.AddAttribute(48, "Placeholder", "Enter remark...");
        builder.AddAttribute(49, "Disabled", isViewing);
        builder.AddAttribute(50, "Value", Item.SK10GasExportGODCPlanRemark);
        builder.AddAttribute(51, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Item.SK10GasExportGODCPlanRemark = value));
        builder.AddAttribute(52, "ValueExpression", (Expression<Func<string>>)(() => Item.SK10GasExportGODCPlanRemark));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(53, "div");
        builder.AddAttribute(54, "class", "row py-2");
        builder.OpenElement(55, "div");
        builder.AddAttribute(56, "class", "col-4 align-items-center d-flex");
        builder.OpenComponent<RadzenLabel>(57);
        builder.AddAttribute(58, "class", "dialogTextSize");
        builder.AddAttribute(59, "Text", "Date");
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "col-8");
        // The picker binds a non-nullable DateTime, so the field always holds a value and has no
        // empty state. Only the date part is shown, in the short "d" format.
        builder.OpenComponent<RadzenDatePicker<DateTime>>(62);
        builder.AddAttribute(63, "class", "w-100");
        builder.AddAttribute(64, "DateFormat", "d");
        builder.AddAttribute(65, "ShowTime", false);
        // Locks the date of a record that already has an identity. For example, an item with Id 7
        // outside view mode gets a disabled picker, while an item with Id 0 outside view mode can
        // pick a date.
        builder.AddAttribute(66, "Disabled", Item.Id > 0 || isViewing);
        builder.AddAttribute(67, "Value", (object)Item.DateUI);
        // Writes the chosen date into Item.DateUI, which is the same property the grid's date cell
        // displays.
        builder.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => Item.DateUI = value));
        builder.AddAttribute(69, "ValueExpression", (Expression<Func<DateTime>>)(() => Item.DateUI));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
