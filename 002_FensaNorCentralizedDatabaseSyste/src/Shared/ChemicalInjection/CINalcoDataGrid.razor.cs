/*
 * Shows daily chemical injection records of type DailyCiNalco as one full-width grid row by
 * handing all of the work to the shared DailyDataGrid component, with CiNalcoDialog as its dialog
 * type. The parent's parameters go straight through to that grid, and the grid is told which
 * columns to show and how their headers read. The row list is bound in both directions: the grid's
 * ItemsChanged writes the new collection back into Data, and its OnItemsChanged passes the
 * collection on to the parent through DataChanged. After rendering, the inner grid instance is
 * stored in DailyDataGrid so callers can reach it.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.ChemicalInjections;
using Microsoft.AspNetCore.Components;

using Radzen;
using Radzen.Blazor;
using System.Collections.ObjectModel;
using System.Globalization;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ChemicalInjection;

/// <summary>
/// A thin wrapper with no state of its own beyond its parameters and the captured grid reference,
/// so every behaviour comes from DailyDataGrid and the column list below.
/// </summary>
public class CINalcoDataGrid : ComponentBase
{
    /// <summary>
    /// Given to the grid as Items and reassigned when the grid raises ItemsChanged. Setting it here
    /// does not notify the parent by itself; the parent hears of changes only through the grid's
    /// OnItemsChanged, which is wired to DataChanged.
    /// </summary>
    [Parameter]
    public Collection<DailyCiNalco> Data { get; set; }

    [Parameter]
    public EventCallback<Collection<DailyCiNalco>> DataChanged { get; set; }

    /// <summary>
    /// Passed on unchanged, so the parent's handler receives the grid's LoadDataArgs and decides
    /// how rows are fetched.
    /// </summary>
    [Parameter]
    public EventCallback<LoadDataArgs> LoadData { get; set; }

    [Parameter]
    public bool ShowRefreshButton { get; set; }

    [Parameter]
    public bool PagerAlwaysVisible { get; set; }

    /// <summary>
    /// Drives the Visible flag of the Date column. When false, the column is hidden but still
    /// declared, along with its descending sort order.
    /// </summary>
    [Parameter]
    public bool ShowDateColumn { get; set; }

    [Parameter]
    public DateTimeOffset? ReportDate { get; set; }

    /// <summary>
    /// Stays null until the grid has rendered once and the reference capture at the end of
    /// BuildRenderTree has run. Code that uses it must therefore wait until after the first render.
    /// </summary>
    public Commons.DailyDataGrid<DailyCiNalco, CiNalcoDialog> DailyDataGrid { get; set; }

    // This handles rendering the component to HTML
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        #nullable disable
        // The literal numbers passed to each builder call are Blazor sequence numbers used to diff
        // renders. They must stay fixed, unique and increasing within this method, and a new call
        // needs its own number rather than a reused one.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "row");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "col");
        __builder.OpenComponent<Commons.DailyDataGrid<DailyCiNalco, CiNalcoDialog>>(4);
        __builder.AddComponentParameter(5, "LoadData", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<LoadDataArgs>(this, LoadData)));
        // Sends the grid's item changes up to the parent's DataChanged callback, which gives the
        // parent the two-way binding it expects for Data.
        __builder.AddComponentParameter(6, "OnItemsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<Collection<DailyCiNalco>>(this, DataChanged)));
        __builder.AddComponentParameter(7, "ReportDate", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ReportDate));
        __builder.AddComponentParameter(8, "PagerAlwaysVisible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(PagerAlwaysVisible));
        __builder.AddComponentParameter(9, "Items", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(Data));
        // Keeps this component's own Data in step with the grid by storing whatever collection the
        // grid hands back.
        __builder.AddComponentParameter(10, "ItemsChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(EventCallback.Factory.Create<Collection<DailyCiNalco>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Data = __value, Data))));
        // Each column binds by property name as a string, so renaming a DailyCiNalco member is not
        // checked at compile time and must also be updated here.
        __builder.AddAttribute(11, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(12);
            __builder2.AddComponentParameter(13, "Property", "YesterdayLevel");
            __builder2.AddComponentParameter(14, "Title", "Yesterday's Level (2400 hrs)");
            __builder2.CloseComponent();
            // Whitespace only. It has no effect on the columns except that it takes up its own
            // sequence number.
            __builder2.AddMarkupContent(15, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(16);
            __builder2.AddComponentParameter(17, "Property", "TodayLevel");
            __builder2.AddComponentParameter(18, "Title", "Today's Level (2400 hrs)");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(19, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(20);
            __builder2.AddComponentParameter(21, "Property", "LevelDrop");
            __builder2.AddComponentParameter(22, "Title", "Level Drop");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(23, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(24);
            __builder2.AddComponentParameter(25, "Property", "ActualConsumption");
            __builder2.AddComponentParameter(26, "Title", "Actual Consumption");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(27, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(28);
            __builder2.AddComponentParameter(29, "Property", "DailyTargetRate");
            __builder2.AddComponentParameter(30, "Title", "Daily Target Rate");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(31, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(32);
            __builder2.AddComponentParameter(33, "Property", "WellInjectionTarget");
            __builder2.AddComponentParameter(34, "Title", "Well Injection Target");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(35, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(36);
            __builder2.AddComponentParameter(37, "Property", "WellActualInjection");
            __builder2.AddComponentParameter(38, "Title", "Well Actual Injection");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(39, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(40);
            __builder2.AddComponentParameter(41, "Property", "WellInjectionDeviation");
            __builder2.AddComponentParameter(42, "Title", "Well Injection Deviation");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(43, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(44);
            __builder2.AddComponentParameter(45, "Property", "TrunkLineInjectionTarget");
            __builder2.AddComponentParameter(46, "Title", "Trunk Line Injection Target");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(47, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(48);
            __builder2.AddComponentParameter(49, "Property", "TrunkLineActualInjection");
            __builder2.AddComponentParameter(50, "Title", "Trunk Line Actual Injection");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(51, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(52);
            __builder2.AddComponentParameter(53, "Property", "TrunkLineInjectionDeviation");
            __builder2.AddComponentParameter(54, "Title", "Trunk Line Injection Deviation");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(55, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(56);
            __builder2.AddComponentParameter(57, "Property", "TotalInjectionTarget");
            __builder2.AddComponentParameter(58, "Title", "Total Injection Target");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(59, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(60);
            __builder2.AddComponentParameter(61, "Property", "TotalActualInjection");
            __builder2.AddComponentParameter(62, "Title", "Total Actual Injection");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(63, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(64);
            __builder2.AddComponentParameter(65, "Property", "TotalInjectionDeviation");
            __builder2.AddComponentParameter(66, "Title", "Total Injection Deviation");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(67, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(68);
            __builder2.AddComponentParameter(69, "Property", "ToteTank");
            __builder2.AddComponentParameter(70, "Title", "Tote Tank");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(71, "\n                ");
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(72);
            __builder2.AddComponentParameter(73, "Property", "Drum");
            __builder2.AddComponentParameter(74, "Title", "Drums");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(75, "\n                ");
            // The only column with a custom template and an initial sort. Its Descending order
            // lists the newest days first when the grid opens.
            __builder2.OpenComponent<RadzenDataGridColumn<DailyCiNalco>>(76);
            __builder2.AddComponentParameter(77, "Property", "Date");
            __builder2.AddComponentParameter(78, "Title", "Date");
            __builder2.AddComponentParameter(79, "SortOrder", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<SortOrder?>(SortOrder.Descending));
            __builder2.AddComponentParameter(80, "Visible", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck(ShowDateColumn));
            // The column sorts and filters by Date but displays DateUI. The two properties must
            // hold the same day, or the shown order will look wrong.
            __builder2.AddAttribute(81, "Template", (Microsoft.AspNetCore.Components.RenderFragment<DailyCiNalco>)((item) => (__builder3) => {
                // Formats with the short date pattern of the current culture, so no time part is
                // shown and the layout follows the user's locale. A null value is written as an
                // empty string.
                __builder3.AddContent(82, string.Format(CultureInfo.CurrentCulture, "{0:d}", item.DateUI));
            }
            ));
            __builder2.CloseComponent();
        }
        ));
        // Runs after the grid component is created and stores that instance for outside use. It is
        // set again whenever Blazor gives a new instance.
        __builder.AddComponentReferenceCapture(83, (__value) => {
                                    DailyDataGrid = (FensaNor.CentralizedDatabaseSystem.Shared.Commons.DailyDataGrid<DailyCiNalco, CiNalcoDialog>)__value;
        }
        );
        // Closes the grid component, then the inner col div, then the outer row div. This reverses
        // the order in which they were opened, and any mismatch would break the render tree.
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        #nullable restore
    }
}
