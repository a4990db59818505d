/*
 * Renders a view of one stream densitometer event: it loads six tag series covering ten minutes
 * either side of the event, then draws them as two charts with three lines each. Above the charts
 * is a header with the event time and either an Acknowledge button or the name of who acknowledged
 * it. LoadDataAsync fills the six private collections and toggles isLoading, which BuildRenderTree
 * reads to show a progress bar. BuildRenderTree passes the collections to RenderChartCard, which
 * builds one card per chart and hands each line to RenderLineSeries. AcknowledgeAsync sends the
 * acknowledge command through the same mediator and reports the outcome through the notification
 * service.
 */
#pragma warning disable 1591

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    public class StreamDensitometerEventAcknowledgementDialog : ComponentBase
    {
        /// <summary>
        /// Supplied by the parent. Both LoadDataAsync and BuildRenderTree dereference it without a
        /// null check, so it must be set before the component initializes.
        /// </summary>
        [Parameter]
        public CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections.StreamDensitometerEvent StreamDensitometerEvent { get; set; } = default!;

        /// <summary>
        /// Carries both the six data queries and the acknowledge command.
        /// </summary>
        [Inject]
        private FensaNor.CentralizedDatabaseSystem.Domain.Mediators.IScopedMediator Mediator { get; set; } = default!;

        /// <summary>
        /// Receives every exception caught in this component as well as the outcome of
        /// acknowledging.
        /// </summary>
        [Inject]
        private FensaNor.CentralizedDatabaseSystem.Notifications.BrinotroNotificationService BrinotroNotificationService { get; set; } = default!;

        /// <summary>
        /// Each collection starts empty, so the first render, which happens before the queries
        /// finish, binds the charts to empty data instead of null. LoadDataAsync replaces the
        /// reference rather than adding items to it.
        /// </summary>
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataFI2611 = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataFI2621 = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataFI2631 = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataQI2611_DENSITO = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataQI2621_DENSITO = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();
        private ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> uniformanceDataQI2631_DENSITO = new List<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>();

        /// <summary>
        /// Tag names sent as TagName in the queries. The FI tags feed the mass flow chart and the
        /// QI tags feed the densitometer chart, one tag per train in A, B, C order.
        /// </summary>
        private const string FI2611 = "FI2611";
        private const string FI2621 = "FI2621";
        private const string FI2631 = "FI2631";
        private const string QI2611_DENSITO = "QI2611_DENSITO";
        private const string QI2621_DENSITO = "QI2621_DENSITO";
        private const string QI2631_DENSITO = "QI2631_DENSITO";

        /// <summary>
        /// Set while LoadDataAsync runs. BuildRenderTree shows the progress bar only while this is
        /// true.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Blazor renders once when this method first yields, so the bar is visible during loading.
        /// It renders again when the method completes, and that is when the charts receive the
        /// loaded collections.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadDataAsync();
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Builds one time window and starts all six queries before awaiting any of them, so they
        /// run concurrently. It then stores each result in its matching field.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                isLoading = true;
                // For example, an event at 14:30 local time gives a start of 14:20 and an end of
                // 14:40, so every chart spans twenty minutes centred on the event.
                var eventTime = StreamDensitometerEvent.EventTime.ToLocalTime();
                var start = eventTime.AddMinutes(-10);
                var end = eventTime.AddMinutes(10);

                // All six queries share the window, IsRawData = false and the same SampleInterval;
                // only TagName differs.
                var uniformanceDataFI2611Task = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = FI2611,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000
                });

                var uniformanceDataFI2621Task = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = FI2621,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000
                });

                var uniformanceDataFI2631Task = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = FI2631,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000
                });

                var uniformanceDataQI2611_DENSITOTask = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = QI2611_DENSITO,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000,
                });

                var uniformanceDataQI2621_DENSITOTask = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = QI2621_DENSITO,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000,
                });

                var uniformanceDataQI2631_DENSITOTask = Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.Queries.UniformanceDataQuery
                {
                    TagName = QI2631_DENSITO,
                    Start = start,
                    End = end,
                    IsRawData = false,
                    SampleInterval = 60000,
                });

                // Awaiting in this order only fixes the order in which results are stored, since
                // the queries are already running. If one await throws, control jumps to the
                // catch. Fields stored before that point keep their new data, and the later ones
                // keep their previous values.
                var task = await uniformanceDataFI2611Task;
                uniformanceDataFI2611 = task.Data;
                task = await uniformanceDataFI2621Task;
                uniformanceDataFI2621 = task.Data;
                task = await uniformanceDataFI2631Task;
                uniformanceDataFI2631 = task.Data;
                task = await uniformanceDataQI2611_DENSITOTask;
                uniformanceDataQI2611_DENSITO = task.Data;
                task = await uniformanceDataQI2621_DENSITOTask;
                uniformanceDataQI2621_DENSITO = task.Data;
                task = await uniformanceDataQI2631_DENSITOTask;
                uniformanceDataQI2631_DENSITO = task.Data;

                isLoading = false;
            }
            catch (Exception e)
            {
                // Failures while building the queries or while awaiting a result are reported here
                // instead of propagating out of OnInitializedAsync.
                this.BrinotroNotificationService.NotifyException(e);
            }
        }

        /// <summary>
        /// Bound to the Acknowledge button. It passes the event parameter unchanged to the command
        /// and reports the outcome without reloading the chart data.
        /// </summary>
        async Task AcknowledgeAsync()
        {
            try
            {
                var result = await Mediator.SendAsync(new FensaNor.CentralizedDatabaseSystem.Domain.FaultDetections.Commands.AcknowledgeStreamDensitometerEventCommand
                {
                    StreamDensitometerEvent = StreamDensitometerEvent
                });
                // A failed result is reported with its Message, and the method returns before the
                // success notice.
                if (result.Failure)
                {
                    this.BrinotroNotificationService.NotifyError(result.Message, "Error");
                    return;
                }
                // Shown only when the command succeeds. Any exception is routed to
                // NotifyException instead.
                this.BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.", null);
            }
            catch (Exception e)
            {
                this.BrinotroNotificationService.NotifyException(e);
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor can diff one render against the
        /// next. The two branches of the acknowledgement check use separate ranges, 13–18 and
        /// 19–21, so a change of branch is treated as a replacement.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "fixed w-full px-3 z-50");
            builder.OpenElement(2, "progress");
            builder.AddAttribute(3, "class", "progress h-2 w-100 progress-success");
            // Blazor writes a true bool attribute as a bare hidden attribute and omits it when
            // false, so the bar is hidden whenever isLoading is false.
            builder.AddAttribute(4, "hidden", !isLoading);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "px-2");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "flex justify-between mt-1");
            builder.OpenElement(9, "div");
            builder.OpenElement(10, "span");
            builder.AddContent(11, "Event Time: ");
            // Shown as year-month-day with a 24-hour clock, so an afternoon event at five past two
            // reads 14:05.
            builder.AddContent(12, StreamDensitometerEvent.EventTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"));
            builder.CloseElement();
            builder.CloseElement();
            // Any status other than Acknowledged shows the button.
            if (StreamDensitometerEvent.AcknowledgementStatus != CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements.AcknowledgementStatus.Acknowledged)
            {
                builder.OpenElement(13, "div");
                builder.OpenComponent<Radzen.Blazor.RadzenButton>(14);
                // Creating the callback with this as the receiver makes Blazor re-render this
                // component after AcknowledgeAsync finishes.
                builder.AddAttribute(15, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, AcknowledgeAsync));
                builder.AddAttribute(16, "Size", Radzen.ButtonSize.Medium);
                builder.AddAttribute(17, "Text", "Acknowledge");
                builder.AddAttribute(18, "Icon", "done");
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(19, "div");
                builder.AddContent(20, "Acknowledged by ");
                // With no acknowledgement record, the null-conditional yields null and only the
                // "Acknowledged by " text appears.
                builder.AddContent(21, StreamDensitometerEvent.Acknowledgement?.AcknowledgedBy);
                builder.CloseElement();
            }
            builder.CloseElement();

            // Both cards are rebuilt on every render from the current field references, so
            // reassigned collections appear after the next render.
            builder.AddContent(22, RenderChartCard("Gas Metering Mass Flow Rate", uniformanceDataFI2611, uniformanceDataFI2621, uniformanceDataFI2631));
            builder.AddContent(23, RenderChartCard("Meter Run A, B, C Densitometer", uniformanceDataQI2611_DENSITO, uniformanceDataQI2621_DENSITO, uniformanceDataQI2631_DENSITO));

            builder.CloseElement();
        }

        /// <summary>
        /// Returns a fragment that captures the title and the three collections. Each nested
        /// fragment numbers its own frames from 0 because Blazor renders it as a separate sequence.
        /// </summary>
        private static RenderFragment RenderChartCard(
            string title,
            ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> trainA,
            ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> trainB,
            ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> trainC) => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mt-3 mb-3 h-100");
            builder.OpenComponent<AntDesign.Card>(2);
            builder.AddAttribute(3, "Size", "medium");
            builder.AddAttribute(4, "Class", "h-100 card-shadow");
            // The title and body reach the Card as RenderFragment parameters rather than as child
            // content.
            builder.AddAttribute(5, "TitleTemplate", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.OpenElement(0, "h3");
                titleBuilder.AddAttribute(1, "style", "font-weight: 600; margin: 0;");
                titleBuilder.AddContent(2, title);
                titleBuilder.CloseElement();
            }));
            builder.AddAttribute(6, "Body", (RenderFragment)(bodyBuilder =>
            {
                bodyBuilder.OpenComponent<Radzen.Blazor.RadzenChart>(0);
                bodyBuilder.AddAttribute(1, "Class", "px-3");
                bodyBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(chartBuilder =>
                {
                    chartBuilder.OpenComponent<Radzen.Blazor.RadzenChartTooltipOptions>(0);
                    chartBuilder.CloseComponent();

                    // The three series share one chart, so the legend at the bottom lists Train A,
                    // Train B and Train C.
                    chartBuilder.AddContent(2, RenderLineSeries(trainA, "Train A"));
                    chartBuilder.AddContent(3, RenderLineSeries(trainB, "Train B"));
                    chartBuilder.AddContent(4, RenderLineSeries(trainC, "Train C"));

                    chartBuilder.OpenComponent<Radzen.Blazor.RadzenCategoryAxis>(5);
                    // Category labels show only hour and minute. The value axis below uses two
                    // decimals, so 12.3456 shows as 12.35.
                    chartBuilder.AddAttribute(6, "FormatString", "{0:HH:mm}");
                    chartBuilder.CloseComponent();

                    chartBuilder.OpenComponent<Radzen.Blazor.RadzenValueAxis>(7);
                    chartBuilder.AddAttribute(8, "FormatString", "{0:F2}");
                    chartBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(axisBuilder =>
                    {
                        axisBuilder.OpenComponent<Radzen.Blazor.RadzenGridLines>(0);
                        axisBuilder.AddAttribute(1, "Visible", true);
                        axisBuilder.CloseComponent();
                    }));
                    chartBuilder.CloseComponent();

                    chartBuilder.OpenComponent<Radzen.Blazor.RadzenLegend>(10);
                    chartBuilder.AddAttribute(11, "Position", Radzen.Blazor.LegendPosition.Bottom);
                    chartBuilder.AddAttribute(12, "Visible", true);
                    chartBuilder.CloseComponent();
                }));
                bodyBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();
        };

        /// <summary>
        /// Builds one line of a chart from the given collection, labelled with the title in the
        /// legend and tooltip.
        /// </summary>
        private static RenderFragment RenderLineSeries(
            ICollection<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData> data,
            string title) => builder =>
        {
            builder.OpenComponent<Radzen.Blazor.RadzenLineSeries<FensaNor.CentralizedDatabaseSystem.Domain.Uniformances.UniformanceData>>(0);
            builder.AddAttribute(1, "Data", data);
            // Radzen looks up CategoryProperty and ValueProperty by name on UniformanceData, so
            // these strings must match its Timestamp and Value property names.
            builder.AddAttribute(2, "CategoryProperty", "Timestamp");
            builder.AddAttribute(3, "Title", title);
            builder.AddAttribute(4, "LineType", Radzen.Blazor.LineType.Solid);
            builder.AddAttribute(5, "ValueProperty", "Value");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(seriesBuilder =>
            {
                seriesBuilder.OpenComponent<Radzen.Blazor.RadzenMarkers>(0);
                seriesBuilder.AddAttribute(1, "Visible", true);
                // MarkerType.None draws the line without a marker at each sample point.
                seriesBuilder.AddAttribute(2, "MarkerType", Radzen.Blazor.MarkerType.None);
                seriesBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        };
    }
}
