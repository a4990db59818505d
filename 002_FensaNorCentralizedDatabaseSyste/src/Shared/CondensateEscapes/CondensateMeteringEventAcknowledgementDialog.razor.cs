/*
 * A dialog body for one condensate metering event. It charts four measurement tags over a window
 * around the event and lets the user acknowledge or reject the event. On initialization,
 * LoadDataAsync sends four queries through the mediator and stores the results in four collection
 * fields, which BuildRenderTree then passes to RenderChartCard. Acknowledge and Reject buttons
 * call commands through the same mediator, and the outcome is reported through the notification
 * service. Rejecting first opens a nested confirmation dialog. The CondensateMeteringEvent
 * parameter must be set before initialization, because loading and rendering both dereference it
 * without null checks.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using ButtonSize = Radzen.ButtonSize;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;
public class CondensateMeteringEventAcknowledgementDialog : ComponentBase
{
    #region Members
    /// <summary>
    /// Each tag constant is used twice: as the TagName of its query and as the legend title of its
    /// chart series.
    /// </summary>
    private const string FI3200_CU_MASS = "FI3200_CU_MASS";
    private const string FI3200C = "FI3200C";
    private const string PT3301 = "PT3301";
    private const string PZT_2904 = "PZT_2904";
    /// <summary>
    /// Set true at the start of LoadDataAsync and false once all four results are stored.
    /// BuildRenderTree shows the progress bar only while this is true.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// These collections start empty because Blazor renders once while OnInitializedAsync is still
    /// awaiting. That first render binds the charts to empty lists rather than null.
    /// </summary>
    private ICollection<UniformanceData> uniformanceDataFI3200_CU_MASS = new List<UniformanceData>();
    private ICollection<UniformanceData> uniformanceDataFI3200C = new List<UniformanceData>();
    private ICollection<UniformanceData> uniformanceDataPT3301 = new List<UniformanceData>();
    private ICollection<UniformanceData> uniformanceDataPZT_2904 = new List<UniformanceData>();
    #endregion

    #region Parameters
    [Parameter]
    public CondensateMeteringEvent CondensateMeteringEvent { get; set; }
    #endregion

    #region Injections
    [Inject]
    private IScopedMediator Mediator { get; set; }
    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }
    [Inject]
    private DialogService DialogService { get; set; }
    #endregion

    #region Overrides
    /// <summary>
    /// Loading is awaited here, so the render that follows initialization sees the filled
    /// collections and the hidden progress bar.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await LoadDataAsync();
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// The markup is built by hand with fixed sequence numbers, one per source position, so the
    /// diff can match elements between renders. Conditional blocks keep their own numbers, 17 to 25
    /// and 29 to 40, whether or not they render.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fixed w-full px-3 z-50");
        builder.OpenElement(2, "progress");
        builder.AddAttribute(3, "class", "progress h-2 w-100 progress-success");
        // Blazor omits a boolean attribute whose value is false, so the bar is visible exactly
        // while isLoading is true.
        builder.AddAttribute(4, "hidden", !isLoading);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "px-2");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "flex justify-between mt-md-2");
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "flex gap-x-2");
        builder.OpenElement(11, "div");
        builder.OpenElement(12, "span");
        builder.AddContent(13, "Event Time: From ");
        // Times are converted to the local zone of the process running the component before
        // formatting. For example, a start rendered as 2024-03-01 08:00 is shown as "2024-03-01
        // 08:00".
        builder.AddContent(14, CondensateMeteringEvent.StartTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
        builder.AddContent(15, " to ");
        builder.AddContent(16, CondensateMeteringEvent.EndTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
        builder.CloseElement();
        // An acknowledged event shows who acknowledged it. A rejected event shows who rejected it,
        // plus the remark if there is one. Any other status shows nothing here.
        if (CondensateMeteringEvent.Acknowledgement == AcknowledgementStatus.Acknowledged)
        {
            builder.OpenElement(17, "div");
            builder.AddContent(18, "Acknowledged by ");
            // If AcknowledgementInfo is null, the null-conditional yields null and AddContent
            // renders no text after the label.
            builder.AddContent(19, CondensateMeteringEvent.AcknowledgementInfo?.AcknowledgedBy);
            builder.CloseElement();
        }
        else if (CondensateMeteringEvent.Acknowledgement == AcknowledgementStatus.Rejected)
        {
            builder.OpenElement(20, "div");
            builder.AddContent(21, "Rejected by ");
            builder.AddContent(22, CondensateMeteringEvent.AcknowledgementInfo?.AcknowledgedBy);
            // This check also ensures AcknowledgementInfo is non-null, so the direct read of
            // Remark inside the block only runs when it is present.
            if (!string.IsNullOrEmpty(CondensateMeteringEvent.AcknowledgementInfo?.Remark))
            {
                builder.OpenElement(23, "div");
                builder.AddContent(24, "Reason: ");
                builder.AddContent(25, CondensateMeteringEvent.AcknowledgementInfo.Remark);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        if (CondensateMeteringEvent.IsGenuine)
        {
            // The badge is a constant HTML string inserted as raw markup.
            builder.AddMarkupContent(26, "<span class=\"badge badge-primary\">Genuine Event</span>");
        }
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "flex gap-x-2 items-end");
        // Acknowledge is hidden once the event is acknowledged, and Reject is hidden once it is
        // rejected. Any other status shows both, so a rejected event can still be acknowledged and
        // the other way round.
        if (CondensateMeteringEvent.Acknowledgement != AcknowledgementStatus.Acknowledged)
        {
            builder.OpenComponent<RadzenButton>(29);
            // The callback is created with this component as receiver, so Blazor re-renders the
            // component after the handler's task completes.
            builder.AddComponentParameter(30, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => AcknowledgeAsync(CondensateMeteringEvent)));
            builder.AddComponentParameter(31, "Size", ButtonSize.Medium);
            builder.AddComponentParameter(32, "Text", "Acknowledge");
            builder.AddComponentParameter(33, "Icon", "done");
            builder.AddComponentParameter(34, "ButtonStyle", ButtonStyle.Success);
            builder.CloseComponent();
        }
        if (CondensateMeteringEvent.Acknowledgement != AcknowledgementStatus.Rejected)
        {
            builder.OpenComponent<RadzenButton>(35);
            builder.AddComponentParameter(36, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => RejectAsync(CondensateMeteringEvent)));
            builder.AddComponentParameter(37, "Size", ButtonSize.Medium);
            builder.AddComponentParameter(38, "Text", "Reject");
            builder.AddComponentParameter(39, "Icon", "cancel");
            builder.AddComponentParameter(40, "ButtonStyle", ButtonStyle.Danger);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Each card gets one outer sequence number, 41 to 43. RenderChartCard opens a region, so
        // the numbers inside it restart at 0 and can repeat across the three calls.
        RenderChartCard(builder, 41, "Condensate Export Totalizer Reading Station (FI3200_CU_MASS)",
            (uniformanceDataFI3200_CU_MASS, FI3200_CU_MASS));
        RenderChartCard(builder, 42, "Condensate export rate to B11 (FI3200C)",
            (uniformanceDataFI3200C, FI3200C));
        // This card draws two series on one chart, in argument order, sharing a single value axis.
        RenderChartCard(builder, 43, "Condensate Evacuation Pressure (PT3301) And Gas Export Pressure (PZT_2904)",
            (uniformanceDataPT3301, PT3301),
            (uniformanceDataPZT_2904, PZT_2904));
        builder.CloseElement();
    }
    #endregion

    #region Methods
    /// <summary>
    /// The window is widened by ten minutes on each side: an event from 08:00 to 08:30 is queried
    /// from 07:50 to 08:40. All four queries are started before any await, so they run
    /// concurrently. Only the first query sets IsRawData to false and SampleInterval to 60 * 1000,
    /// which is 60000. The other three use the query's defaults.
    /// </summary>
    private async Task LoadDataAsync()
    {
        try
        {
            isLoading = true;
            var startTime = CondensateMeteringEvent.StartTime.ToLocalTime().AddMinutes(-10);
            var endTime = CondensateMeteringEvent.EndTime.ToLocalTime().AddMinutes(10);
            var uniformanceDataFI3200_CU_MASSTask = Mediator.SendAsync(new UniformanceDataQuery
            {
                TagName = FI3200_CU_MASS,
                Start = startTime,
                End = endTime,
                IsRawData = false,
                SampleInterval = 60 * 1000
            });
            var uniformanceDataFI3200CTask = Mediator.SendAsync(new UniformanceDataQuery
            {
                TagName = FI3200C,
                Start = startTime,
                End = endTime
            });
            var uniformanceDataPT3301Task = Mediator.SendAsync(new UniformanceDataQuery
            {
                TagName = PT3301,
                Start = startTime,
                End = endTime,
            });
            var uniformanceDataPZT_2904Task = Mediator.SendAsync(new UniformanceDataQuery
            {
                TagName = PZT_2904,
                Start = startTime,
                End = endTime,
            });
            // Results are awaited in start order. If one throws, the fields assigned before it
            // keep their new data and the later fields keep their previous contents.
            var uniformanceDataFI3200_CU_MASSResult = await uniformanceDataFI3200_CU_MASSTask;
            uniformanceDataFI3200_CU_MASS = uniformanceDataFI3200_CU_MASSResult.Data;
            var uniformanceDataFI3200CResult = await uniformanceDataFI3200CTask;
            uniformanceDataFI3200C = uniformanceDataFI3200CResult.Data;
            var uniformanceDataPT3301Result = await uniformanceDataPT3301Task;
            uniformanceDataPT3301 = uniformanceDataPT3301Result.Data;
            var uniformanceDataPZT_2904Result = await uniformanceDataPZT_2904Task;
            uniformanceDataPZT_2904 = uniformanceDataPZT_2904Result.Data;
            isLoading = false;
        }
        catch (Exception ex)
        {
            // The exception is reported and not rethrown, so initialization still completes and
            // the dialog renders with whatever data was stored.
            BrinotroNotificationService.NotifyException(ex);
        }
    }
    /// <summary>
    /// Sends the whole event in an acknowledge command and inspects the returned result's Failure
    /// flag and Message. It does not change the event's local Acknowledgement status.
    /// </summary>
    private async Task AcknowledgeAsync(CondensateMeteringEvent data)
    {
        try
        {
            // If the command throws or fails, the success notice is skipped and only the error is
            // reported.
            var result = await Mediator.SendAsync(new AcknowledgeCondensateMeteringEventCommand { CondensateMeteringEvent = data });
            if (result.Failure)
            {
                BrinotroNotificationService.NotifyError(result.Message, "Error");
                return;
            }
            BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }
    /// <summary>
    /// Opens a confirmation dialog titled "Reject" with no parameters, and awaits its close value.
    /// Only a confirmed close sends the reject command, carrying the remark. Exceptions are
    /// reported, while the command's returned value is not inspected.
    /// </summary>
    private async Task RejectAsync(CondensateMeteringEvent data)
    {
        bool confirmed = false;
        // This stays empty when the dialog closes with a plain bool, so the command then receives
        // an empty reason.
        string rejectRemark = string.Empty;
        var result = await DialogService.OpenAsync<GenericApprovalConfirmationDialog>("Reject", new Dictionary<string, object>()
        , new DialogOptions()
        {
            Style = "min-height:auto;max-width:100%; width:auto; min-width:40vw;",
            Resizable = true,
            Draggable = true
        });
        // The confirmation dialog may close with a (bool, string) pair carrying the reject remark,
        // or with a plain bool. Any other result, including null when the dialog is dismissed,
        // counts as not confirmed.
        if (result is ValueTuple<bool, string>)
            (confirmed, rejectRemark) = ((bool, string))result;
        else
            confirmed = result is bool b && b;

        if (confirmed)
        {
            try
            {
                await Mediator.SendAsync(new RejectCondensateMeteringEventCommand { CondensateMeteringEvent = data, RejectReason = rejectRemark });
                BrinotroNotificationService.NotifySuccess("Event rejected successfully.");
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
        }
    }
    /// <summary>
    /// Builds one card: a titled AntDesign Card whose body is a RadzenChart with one solid line
    /// series per tuple in the series array. Below the series come a time category axis, a value
    /// axis with grid lines and a bottom legend. The params array lets a card hold one or several
    /// series. The region keeps the inner sequence numbers independent of the caller's.
    /// </summary>
    private void RenderChartCard(RenderTreeBuilder builder, int sequence, string cardTitle, params (ICollection<UniformanceData> Data, string Title)[] series)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row mt-3 mb-3 h-100");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "col");
        builder.OpenComponent<AntDesign.Card>(4);
        builder.AddComponentParameter(5, "Size", "medium");
        builder.AddComponentParameter(6, "Class", "h-100 card-shadow");
        builder.AddComponentParameter(7, "TitleTemplate", (RenderFragment)(titleBuilder =>
        {
            titleBuilder.OpenElement(0, "h3");
            titleBuilder.AddAttribute(1, "style", "font-weight: 600; margin: 0;");
            titleBuilder.AddContent(2, cardTitle);
            titleBuilder.CloseElement();
        }));
        builder.AddComponentParameter(8, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenComponent<RadzenChart>(0);
            bodyBuilder.AddComponentParameter(1, "Class", "px-3");
            bodyBuilder.AddComponentParameter(2, "ChildContent", (RenderFragment)(chartBuilder =>
            {
                chartBuilder.OpenComponent<RadzenChartTooltipOptions>(0);
                chartBuilder.CloseComponent();
                // Each iteration reuses sequence numbers 2 to 8. Series appear in the chart and
                // legend in the order the tuples were passed.
                foreach (var item in series)
                {
                    chartBuilder.OpenComponent<RadzenLineSeries<UniformanceData>>(2);
                    chartBuilder.AddComponentParameter(3, "Data", item.Data);
                    // Radzen reads these property names, Timestamp for the x axis and Value for
                    // the y axis, from each UniformanceData item.
                    chartBuilder.AddComponentParameter(4, "CategoryProperty", "Timestamp");
                    chartBuilder.AddComponentParameter(5, "Title", item.Title);
                    chartBuilder.AddComponentParameter(6, "LineType", LineType.Solid);
                    chartBuilder.AddComponentParameter(7, "ValueProperty", "Value");
                    chartBuilder.AddComponentParameter(8, "ChildContent", (RenderFragment)(seriesBuilder =>
                    {
                        seriesBuilder.OpenComponent<RadzenMarkers>(0);
                        seriesBuilder.AddComponentParameter(1, "Visible", true);
                        // Markers are enabled but use MarkerType.None, so data points are drawn as
                        // a bare line with no point symbols.
                        seriesBuilder.AddComponentParameter(2, "MarkerType", MarkerType.None);
                        seriesBuilder.CloseComponent();
                    }));
                    chartBuilder.CloseComponent();
                }
                chartBuilder.OpenComponent<RadzenCategoryAxis>(9);
                // Category labels show only hour and minute, for example 07:50. Values show two
                // decimals, so 12.3456 is displayed as 12.35.
                chartBuilder.AddComponentParameter(10, "FormatString", "{0:HH:mm}");
                chartBuilder.CloseComponent();
                chartBuilder.OpenComponent<RadzenValueAxis>(11);
                chartBuilder.AddComponentParameter(12, "FormatString", "{0:F2}");
                chartBuilder.AddComponentParameter(13, "ChildContent", (RenderFragment)(axisBuilder =>
                {
                    axisBuilder.OpenComponent<RadzenGridLines>(0);
                    axisBuilder.AddComponentParameter(1, "Visible", true);
                    axisBuilder.CloseComponent();
                }));
                chartBuilder.CloseComponent();
                chartBuilder.OpenComponent<RadzenLegend>(14);
                chartBuilder.AddComponentParameter(15, "Position", LegendPosition.Bottom);
                chartBuilder.AddComponentParameter(16, "Visible", true);
                chartBuilder.CloseComponent();
            }));
            bodyBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
    #endregion
}
