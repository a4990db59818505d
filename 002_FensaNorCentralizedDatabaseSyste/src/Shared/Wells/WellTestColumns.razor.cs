/*
 * Builds the column set for a Radzen grid of well-test rows by writing the render tree by hand;
 * each column is a CommonEditableFieldColumn<TItem> bound to a property name. BuildRenderTree
 * picks which columns to emit from the two flags and calls AddColumn for each, passing optional
 * header and cell templates. Header makes a localized header with an optional unit on a second
 * line. AddColumn sets only the optional parameters it was given, so the column component keeps
 * its own defaults for the rest.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.CommonHelpers;
using FensaNor.CentralizedDatabaseSystem.Domain.ConnectedServices.CentralizedDatabaseSystemODataService;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells;

public class WellTestColumns<TItem> : ComponentBase where TItem : IWellTest
{
    [Parameter]
    public bool ShowStartEnd { get; set; }

    [Parameter]
    public bool IsCalculateWellTest { get; set; }

    [Inject]
    private ICommonHelper CommonHelper { get; set; }

    /// <summary>
    /// Values arrive as object because the time fields can have different types, and the injected
    /// helper handles the conversion.
    /// </summary>
    private string FormatTimeOfDay(object value) => CommonHelper.FormatTimeOfString(value);
    [Inject]
    private IStringLocalizer<Resource> StringLocalizer { get; set; }
    private IDictionary<long, bool> editings { get; set; } = new Dictionary<long, bool>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The identity columns (well, test name, date) appear only outside the calculation view;
        // the two name columns are frozen so they stay visible while the grid scrolls sideways.
        if (!IsCalculateWellTest)
        {
            AddColumn(builder, 0, "WellName", "Well", "70px", frozen: true);
            AddColumn(builder, 1, "WellTestName", "Well Test Name", "70px", frozen: true);
            // Date is shown through a text template and locked from editing, and it sets the
            // grid's initial descending sort.
            AddColumn(builder, 2, "Date", "Date", "100px", Header("Date", "(DD-MM-YYYY)"),
                item => item.DateUI.ToDateString(), editable: false, sortOrder: SortOrder.Descending);
        }

        // Each column keeps a fixed outer sequence number whether or not it is emitted, so Blazor
        // can diff correctly when a flag flips.
        if (ShowStartEnd)
        {
            AddColumn(builder, 3, "TestStartTime", "Start Time", "100px", Header("TestStartTime", "HH:MM"),
                item => FormatTimeOfDay(item.TestStartTime), editable: false);
            AddColumn(builder, 4, "TestEndTime", "End Time", "100px", Header("TestEndTime", "HH:MM"),
                item => FormatTimeOfDay(item.TestEndTime), editable: false);
        }

        AddColumn(builder, 5, "Duration", Localize("Duration"), "70px", Header("Duration", "HH:MM"),
            item => FormatTimeOfDay(item.Duration), editable: false);
        AddColumn(builder, 6, "Choke", Localize("Choke"), "100px", Header("Choke", "%"));
        AddColumn(builder, 7, "WHP", Localize("WHP"), "100px", Header("WHP", "bar"));
        AddColumn(builder, 8, "WHT", Localize("WHT"), "100px", Header("WHT", "deg C"));
        AddColumn(builder, 9, "GasTestRate", Localize("GasTestRate"), "100px", Header("GasTestRate", "MMscf/d"));
        AddColumn(builder, 10, "CondyTestRate", Localize("CondyTestRate"), "100px", Header("CondyTestRate", "bbl/d"));
        AddColumn(builder, 11, "ProduceWater", Localize("ProduceWater"), "100px", Header("ProduceWater", "bbl/d"));
        AddColumn(builder, 12, "WaterCut", Localize("WaterCut"), "100px", Header("WaterCut", "%"));
        // The two ratio columns are the only ones given a format string, which rounds them to one
        // decimal (12.345 shows as 12.3).
        AddColumn(builder, 13, "CGR", Localize("CGR"), "100px", Header("CGR", "bbl/MMscf"), formatString: "{0:F1}");
        AddColumn(builder, 14, "WGR", Localize("WGR"), "100px", Header("WGR", "bbl/MMscf"), formatString: "{0:F1}");
        AddColumn(builder, 15, "TestSeparatorPressure", Localize("TestSeparatorPressure"), "100px", Header("TestSeparatorPressure", "bar"));
        AddColumn(builder, 16, "FlowlinePressure", Localize("FlowlinePressure"), "70px", Header("FlowlinePressure", "bar"));
        AddColumn(builder, 17, "FlowlineTemperature", Localize("FlowlineTemperature"), "70px", Header("FlowlineTemperature", "deg C"));
        AddColumn(builder, 18, "GasTestTemperature", Localize("GasTestTemperature"), "70px", Header("GasTestTemperature", "deg C"));
        // A null unit gives a header with the localized label only, with no line break.
        AddColumn(builder, 19, "DeltaPressureSandFilter", Localize("DeltaPressureSandFilter"), "70px", Header("DeltaPressureSandFilter", null));
        AddColumn(builder, 20, "HighFrequencyFI2001A", Localize("HighFrequencyFI2001A"), "70px", Header("HighFrequencyFI2001A", null));
        AddColumn(builder, 21, "LowFrequencyFI2001B", Localize("LowFrequencyFI2001B"), "70px", Header("LowFrequencyFI2001B", null));
    }

    private string Localize(string key) => StringLocalizer[key].Value;

    /// <summary>
    /// The label is added as text content, but the unit is added as raw markup so the &lt;br&gt;
    /// splits the header across two lines.
    /// </summary>
    private RenderFragment Header(string key, string unit) => content =>
    {
        content.AddContent(0, Localize(key));
        if (unit != null)
        {
            content.AddMarkupContent(1, " <br> " + unit);
        }
    };

    private void AddColumn(RenderTreeBuilder builder, int sequence, string property, string title, string width,
        RenderFragment headerTemplate = null, Func<TItem, string> template = null, bool frozen = false,
        bool? editable = null, SortOrder? sortOrder = null, string formatString = null)
    {
        // Each column sits in its own region, so the inner sequence numbers 0–11 can repeat across
        // columns without clashing.
        builder.OpenRegion(sequence);
        builder.OpenComponent<CommonEditableFieldColumn<TItem>>(0);
        builder.AddComponentParameter(1, "CssClass", "center-grid-content");
        builder.AddComponentParameter(2, "HeaderCssClass", "center-grid-title");
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        // Optional parameters are added only when supplied; the gaps they leave in the sequence
        // numbers are allowed because each call site keeps its fixed number.
        if (formatString != null)
        {
            builder.AddComponentParameter(5, "FormatString", formatString);
        }
        builder.AddComponentParameter(6, "Width", width);
        if (frozen)
        {
            builder.AddComponentParameter(7, "Frozen", true);
        }
        if (sortOrder.HasValue)
        {
            builder.AddComponentParameter(8, "SortOrder", sortOrder);
        }
        if (editable.HasValue)
        {
            // Editable is passed only when given, so columns without it keep the column
            // component's default.
            builder.AddComponentParameter(9, "Editable", editable.Value);
        }
        if (headerTemplate != null)
        {
            builder.AddComponentParameter(10, "HeaderTemplate", headerTemplate);
        }
        if (template != null)
        {
            // The string-returning delegate is wrapped into a RenderFragment<TItem> that writes
            // the result as text for each row.
            RenderFragment<TItem> cellTemplate = context => content => content.AddContent(0, template(context));
            builder.AddComponentParameter(11, "Template", cellTemplate);
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
