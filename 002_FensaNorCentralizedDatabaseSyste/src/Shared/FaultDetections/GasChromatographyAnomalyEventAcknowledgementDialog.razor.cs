/*
 * A Blazor dialog component that shows one gas chromatography anomaly event. It displays the event
 * time, either an acknowledge button or the name of the person who acknowledged it, and a line
 * chart of the event component's tag data. On initialization it sends a data query through the
 * scoped mediator for a window of ten minutes before the event start to ten minutes after its end,
 * and stores the result in a field that the chart reads on each render. Acknowledging sends a
 * command through the same mediator and reports the outcome through the notification service.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen.Blazor;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections;

public class GasChromatographyAnomalyEventAcknowledgementDialog : ComponentBase
{
    /// <summary>
    /// Must be supplied by the caller: loading and every render dereference it and its detail
    /// object without null checks.
    /// </summary>
    [Parameter]
    public GasChromatographyAnomalyEvent GasChromatographyAnomalyEvent { get; set; } = default!;

    [Inject]
    private IScopedMediator Mediator { get; set; } = default!;

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

    /// <summary>
    /// True only while the query runs; the render maps it to the progress bar's hidden attribute.
    /// </summary>
    private bool isLoading = false;

    /// <summary>
    /// Starts empty so the chart can render with no points before loading finishes or when loading
    /// fails.
    /// </summary>
    private ICollection<UniformanceData> uniformanceData = [];

    protected override async Task OnInitializedAsync()
    {
        // isLoading is set before the first await, so the render Blazor performs while this awaits
        // already shows the progress bar.
        await LoadDataAsync();
        await base.OnInitializedAsync();
    }

    private async Task LoadDataAsync()
    {
        try
        {
            isLoading = true;

            // The query window is padded ten minutes each side in local time, e.g. an event from
            // 08:30 to 08:45 queries 08:20 to 08:55.
            var start = GasChromatographyAnomalyEvent.StartTime.ToLocalTime().AddMinutes(-10);
            var end = GasChromatographyAnomalyEvent.EndTime.ToLocalTime().AddMinutes(10);
            var uniformanceDataResult = await Mediator.SendAsync(new UniformanceDataQuery()
            {
                TagName = GasChromatographyAnomalyEvent.GasChromatographyAnomalyEventDetail.ComponentName,
                Start = start,
                End = end,
                IsRawData = false,
                SampleInterval = 60000
            });
            // The whole collection is replaced, not appended to, so each load shows only this
            // query's points.
            uniformanceData = uniformanceDataResult.Data!;
        }
        catch (Exception ex)
        {
            // On any error the previous collection is kept, which is the empty initial one on
            // first load.
            BrinotroNotificationService.NotifyException(ex);
        }
        finally
        {
            // Runs on both success and failure, so the progress bar is hidden once initialization
            // completes and the component re-renders.
            isLoading = false;
        }
    }

    private async Task AcknowledgeAsync()
    {
        try
        {
            // The command carries the entire event object rather than an identifier.
            var result = await Mediator.SendAsync(new AcknowledgeGasChromatographyAnomalyEventCommand
            {
                GasChromatographyAnomalyEvent = GasChromatographyAnomalyEvent
            });
            if (result.Failure)
            {
                // A failed result shows its message as an error and returns, so the success notice
                // is never shown alongside it.
                BrinotroNotificationService.NotifyError(result.Message, "Error");
                return;
            }
            BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.", null);
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }

    /// <summary>
    /// Sequence numbers are fixed per source position and may have gaps, but must not change
    /// between renders because Blazor's diffing matches frames by them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fixed w-full px-3 z-50");
        builder.OpenElement(2, "progress");
        builder.AddAttribute(3, "class", "progress h-2 w-100 progress-success");
        // Blazor omits an attribute whose value is false, so the bar is visible only while
        // isLoading is true.
        builder.AddAttribute(4, "hidden", !isLoading);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "px-2");

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "flex justify-between mt-1");
        builder.OpenElement(10, "div");
        builder.OpenElement(11, "span");
        builder.AddContent(12, "Event Time: ");
        // Shown in local time at minute precision.
        builder.AddContent(13, GasChromatographyAnomalyEvent.EventTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
        builder.CloseElement();
        builder.CloseElement();

        // Each branch uses its own sequence numbers, so switching between button and acknowledger
        // text is diffed as a replaced region.
        if (GasChromatographyAnomalyEvent.AcknowledgementStatus != AcknowledgementStatus.Acknowledged)
        {
            builder.OpenElement(14, "div");
            builder.OpenComponent<RadzenButton>(15);
            // Created with this component as receiver, so the component re-renders after
            // AcknowledgeAsync completes.
            builder.AddComponentParameter(16, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, AcknowledgeAsync));
            builder.AddComponentParameter(17, "Size", Radzen.ButtonSize.Medium);
            builder.AddComponentParameter(18, "Text", "Acknowledge");
            builder.AddComponentParameter(19, "Icon", "done");
            builder.CloseComponent();
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(20, "div");
            builder.AddMarkupContent(21, "Acknowledged by ");
            // When there is no acknowledgement record, the null-conditional yields null and no
            // name text is added.
            builder.AddContent(22, GasChromatographyAnomalyEvent.Acknowledgement?.AcknowledgedBy);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(24, "div");
        builder.AddAttribute(25, "class", "mt-3 mb-3 h-100");
        builder.OpenComponent<AntDesign.Card>(26);
        builder.AddComponentParameter(27, "Size", "medium");
        builder.AddComponentParameter(28, "Class", "h-100 card-shadow");
        // Title and body are render fragments whose closures read the parameter and the data field
        // at render time, so they reflect the latest load.
        builder.AddAttribute(29, "TitleTemplate", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenElement(30, "h3");
            titleBuilder.AddAttribute(31, "style", "font-weight: 600; margin: 0;");
            titleBuilder.AddContent(32, GasChromatographyAnomalyEvent.GasChromatographyAnomalyEventDetail.ComponentName);
            titleBuilder.CloseElement();
        }));
        builder.AddAttribute(33, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenComponent<RadzenChart>(34);
            bodyBuilder.AddComponentParameter(35, "Class", "px-3");
            bodyBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(chartBuilder =>
            {
                chartBuilder.OpenComponent<RadzenChartTooltipOptions>(37);
                chartBuilder.CloseComponent();

                chartBuilder.OpenComponent<RadzenLineSeries<UniformanceData>>(40);
                // The series binds by property-name strings, so "Timestamp" and "Value" must match
                // members of UniformanceData.
                chartBuilder.AddComponentParameter(41, "Data", uniformanceData);
                chartBuilder.AddComponentParameter(42, "CategoryProperty", "Timestamp");
                chartBuilder.AddComponentParameter(43, "Title", GasChromatographyAnomalyEvent.GasChromatographyAnomalyEventDetail.ComponentName);
                chartBuilder.AddComponentParameter(44, "LineType", LineType.Solid);
                chartBuilder.AddComponentParameter(45, "ValueProperty", "Value");
                chartBuilder.AddAttribute(46, "ChildContent", (RenderFragment)(seriesBuilder =>
                {
                    seriesBuilder.OpenComponent<RadzenMarkers>(47);
                    seriesBuilder.AddComponentParameter(48, "Visible", true);
                    seriesBuilder.AddComponentParameter(49, "MarkerType", MarkerType.Circle);
                    seriesBuilder.CloseComponent();
                }));
                chartBuilder.CloseComponent();

                chartBuilder.OpenComponent<RadzenCategoryAxis>(51);
                // Times on the category axis show hours and minutes; the value axis below shows
                // two decimals.
                chartBuilder.AddComponentParameter(52, "FormatString", "{0:HH:mm}");
                chartBuilder.CloseComponent();

                chartBuilder.OpenComponent<RadzenValueAxis>(54);
                chartBuilder.AddComponentParameter(55, "FormatString", "{0:F2}");
                chartBuilder.AddAttribute(56, "ChildContent", (RenderFragment)(axisBuilder =>
                {
                    axisBuilder.OpenComponent<RadzenGridLines>(57);
                    axisBuilder.AddComponentParameter(58, "Visible", true);
                    axisBuilder.CloseComponent();
                }));
                chartBuilder.CloseComponent();

                chartBuilder.OpenComponent<RadzenLegend>(60);
                chartBuilder.AddComponentParameter(61, "Position", LegendPosition.Bottom);
                chartBuilder.AddComponentParameter(62, "Visible", true);
                chartBuilder.CloseComponent();
            }));
            bodyBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
