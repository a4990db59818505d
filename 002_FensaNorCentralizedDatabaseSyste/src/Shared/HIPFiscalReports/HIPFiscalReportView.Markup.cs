/*
 * Builds the HIP fiscal metering report view by hand. At the top is a thin progress bar shown
 * while isLoading, then a header with the report date, revision and status badge and the approve
 * and download buttons. Below that come four metering sections and the lab report mass flow. Each
 * section's station value is a DecimalEditor bound two-way to the section object inside Data, and
 * each edit reports back through OnDataChangedAsync. Helper methods Section, Cell and Button keep
 * each block's sequence numbers separate.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.DailyHIPFiscalMeteringReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.HIPLabReports;
using DailyHIPFiscalMeteringReportSection = FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI.DailyHIPFiscalMeteringReportSection;
using FensaNor.CentralizedDatabaseSystem.Domain.Connected_Services.CentralizedDatabaseSystemODataService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports;

/// <summary>
/// The view's markup (its .razor half is missing): the report's header with approval and
/// download, then each metering section with its revert, transfer and zero actions and its
/// station value (editable, green when changed since the previous revision), and the lab report's
/// mass flow.
/// </summary>
public partial class HIPFiscalReportView
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "progress");
        builder.AddAttribute(1, "class", "progress h-2 w-100 progress-success");
        // hidden is bound to !isLoading, so the bar disappears once loading ends. Blazor leaves a
        // false boolean attribute out entirely.
        builder.AddAttribute(2, "hidden", !isLoading);
        builder.CloseElement();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "flex items-center gap-x-2 p-2");
        builder.OpenElement(5, "span");
        builder.AddAttribute(6, "class", "font-semibold");
        builder.AddContent(7, $"HIP Metering Report {Data.Date} Revision {Data.Revision}");
        builder.CloseElement();
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "badge badge-info");
        builder.AddContent(10, Data.Status.ToString());
        builder.CloseElement();
        // Approval is the approve button's text. That button is left out for users without
        // permission, while Download is always offered.
        if (isUserHavePermission)
        {
            Button(builder, 11, "approveBtn", Approval, ApproveAsync);
        }
        Button(builder, 12, "downloadBtn", "Download", DownloadAsync);
        builder.CloseElement();

        // Each section gets two section enums. The API one feeds ProcessActionToDataAsync and the
        // element id, and the other tells DecimalEditor which section an edit belongs to.
        // PreviousRevisionData may be null, hence the ?.
        Section(builder, 20, "Gas Metering", DailyHIPFiscalMeteringReportSection.DailyGasMetering, HIPFiscalMeteringReportSection.DailyGasMetering,
            Data.DailyGasMetering, PreviousRevisionData?.DailyGasMetering);
        Section(builder, 21, "Oil Metering", DailyHIPFiscalMeteringReportSection.DailyOilMetering, HIPFiscalMeteringReportSection.DailyOilMetering,
            Data.DailyOilMetering, PreviousRevisionData?.DailyOilMetering);
        Section(builder, 22, "Mass Component Data", DailyHIPFiscalMeteringReportSection.DailyMassComponentData, HIPFiscalMeteringReportSection.DailyMassComponentData,
            Data.DailyMassComponentData, PreviousRevisionData?.DailyMassComponentData);
        Section(builder, 23, "Gas Chromatography Analysis", DailyHIPFiscalMeteringReportSection.DailyGasChromatographyAnalysisData, HIPFiscalMeteringReportSection.DailyGasChromatographyAnalysis,
            Data.DailyGasChromatographyAnalysis, PreviousRevisionData?.DailyGasChromatographyAnalysis);

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "p-2");
        builder.AddAttribute(32, "id", "HIPLabReport");
        builder.AddContent(33, "Lab Report Mass Flow");
        if (HIPLabReport is not null)
        {
            builder.OpenComponent<DecimalEditor<HIPLabReport>>(34);
            builder.AddComponentParameter(35, nameof(DecimalEditor<HIPLabReport>.Value), HIPLabReport.MassFlow);
            // The callback writes the edited value straight back into the lab report object.
            // Editability here has its own flag, isLabReportDataEditable, separate from the
            // sections' isDataEditable.
            builder.AddComponentParameter(36, nameof(DecimalEditor<HIPLabReport>.ValueChanged), EventCallback.Factory.Create<decimal?>(this, value => HIPLabReport.MassFlow = value));
            builder.AddComponentParameter(37, nameof(DecimalEditor<HIPLabReport>.Item), HIPLabReport);
            builder.AddComponentParameter(38, nameof(DecimalEditor<HIPLabReport>.ItemId), HIPLabReport.Id);
            builder.AddComponentParameter(39, nameof(DecimalEditor<HIPLabReport>.IsEditable), isLabReportDataEditable);
            builder.AddComponentParameter(40, nameof(DecimalEditor<HIPLabReport>.Section), HIPFiscalMeteringReportSection.HIPLabReport);
            builder.AddComponentParameter(41, nameof(DecimalEditor<HIPLabReport>.FieldName), nameof(HIPLabReport.MassFlow));
            // Gives the editor the prior revision's mass flow to compare against; it is null when
            // there is no previous lab report.
            builder.AddComponentParameter(42, nameof(DecimalEditor<HIPLabReport>.PreviousRevisionValue), HIPLabReportPreviousRevisionData?.MassFlow);
            builder.AddComponentParameter(43, nameof(DecimalEditor<HIPLabReport>.HIPFiscalMeteringReport), Data);
            builder.AddComponentParameter(44, nameof(DecimalEditor<HIPLabReport>.DataChanged), EventCallback.Factory.Create<HIPLabReport>(this, OnDataChangedAsync));
            builder.CloseComponent();
        }
        builder.CloseElement();
    }

    private void Section(RenderTreeBuilder builder, int sequence, string title, DailyHIPFiscalMeteringReportSection section,
        HIPFiscalMeteringReportSection editorSection, IHIPFiscalMeteringSection values, IHIPFiscalMeteringSection previousValues)
    {
        // The outer sequences 20 to 23 put each section in its own region, so the inner numbers
        // restart at 0 per section.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "p-2 border-b border-base-300");
        // The enum member's name becomes the element id, for example "DailyGasMetering".
        builder.AddAttribute(2, "id", section.ToString());
        builder.OpenElement(3, "span");
        builder.AddAttribute(4, "class", "font-semibold mr-2");
        builder.AddContent(5, title);
        builder.CloseElement();
        // The revert, transfer and zero buttons need both the permission and an editable report.
        // Each passes its own button text as the action, together with this section, to
        // ProcessActionToDataAsync.
        if (isUserHavePermission && isDataEditable)
        {
            Button(builder, 6, "revertBtn", RevertToOriginal, () => ProcessActionToDataAsync(RevertToOriginal, section));
            Button(builder, 7, "transferBtn", TransferToStation, () => ProcessActionToDataAsync(TransferToStation, section));
            Button(builder, 8, "zerorizeBtn", Zerorize, () => ProcessActionToDataAsync(Zerorize, section));
        }
        // A null section still shows its title and action buttons; only the value grid is skipped.
        if (values is not null)
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "grid grid-cols-3 gap-2");
            // The three-column grid fills in row order: three headers, then the station editor,
            // the original value and the calculated value, so each value lands under its header.
            Cell(builder, 11, "Station");
            Cell(builder, 12, "Original");
            Cell(builder, 13, "Calculated");
            builder.OpenComponent<DecimalEditor<DailyHIPFiscalMeteringReport>>(14);
            builder.AddComponentParameter(15, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.Value), values.StationValue);
            // Writes the edit into the section object held by Data, so the report itself carries
            // the new station value. nameof supplies the literal "StationValue" as FieldName.
            builder.AddComponentParameter(16, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.ValueChanged), EventCallback.Factory.Create<decimal?>(this, value => values.StationValue = value));
            builder.AddComponentParameter(17, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.Item), Data);
            builder.AddComponentParameter(18, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.ItemId), Data.Id);
            builder.AddComponentParameter(19, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.IsEditable), isDataEditable);
            builder.AddComponentParameter(20, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.Section), editorSection);
            builder.AddComponentParameter(21, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.FieldName), nameof(values.StationValue));
            builder.AddComponentParameter(22, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.PreviousRevisionValue), previousValues?.StationValue);
            builder.AddComponentParameter(23, nameof(DecimalEditor<DailyHIPFiscalMeteringReport>.DataChanged), EventCallback.Factory.Create<DailyHIPFiscalMeteringReport>(this, OnDataChangedAsync));
            builder.CloseComponent();
            Cell(builder, 24, values.OriginalStationValue);
            Cell(builder, 25, values.CalculatedStationValue);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// Takes any object, so decimals show in their default string form and a null value leaves the
    /// cell empty.
    /// </summary>
    private static void Cell(RenderTreeBuilder builder, int sequence, object content)
    {
        builder.OpenElement(sequence, "div");
        builder.AddContent(sequence, content);
        builder.CloseElement();
    }

    /// <summary>
    /// Renders a plain HTML button whose onclick is an EventCallback on this component, so the view
    /// re-renders after the awaited action completes.
    /// </summary>
    private void Button(RenderTreeBuilder builder, int sequence, string id, string text, Func<Task> onClick)
    {
        builder.OpenElement(sequence, "button");
        builder.AddAttribute(sequence, "id", id);
        builder.AddAttribute(sequence, "class", "btn btn-ghost btn-sm");
        builder.AddAttribute(sequence, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddContent(sequence, text);
        builder.CloseElement();
    }
}
