/*
 * Loads gas composition data around a fault event for display in a dialog, and lets the user
 * acknowledge that event. On initialization it queries each mole-percent tag through the mediator
 * for ten minutes either side of the event time. It then sums the returned samples per timestamp
 * into one series, stored under the key "Total Value". AcknowledgeAsync sends an acknowledge
 * command for the same event. Both paths report failures through the notification service instead
 * of throwing.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FaultDetections;

using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Uniformances;
using FensaNor.CentralizedDatabaseSystem.Notifications;

using Microsoft.AspNetCore.Components;

using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.FaultDetections;

public partial class GasCompositionEventDataGridAcknowledgementDialog
{
    /// <summary>
    /// Each tag becomes one concurrent query. Because totals are summed by timestamp, the order of
    /// the tags does not change the result.
    /// </summary>
    private string[] tags = new[]
    {
        "C1_MOLPCT",
        "C2_MOLPCT",
        "C3_MOLPCT",
        "IC4_MOLPCT",
        "NC4_MOLPCT",
        "IC5_MOLPCT",
        "NC5_MOLPCT",
        "C6_MOLPCT",
        "NEOC5_MOLPCT",
        "CO2_MOLPCT",
    };
    /// <summary>
    /// Briefly holds one series per tag, keyed by the tag name of its first sample, and then only
    /// the summed series. A tag that returned no samples never gets an entry.
    /// </summary>
    private IDictionary<string, ICollection<UniformanceData>> uniformanceDatas = new Dictionary<string, ICollection<UniformanceData>>();
    private bool isLoading = false;

    [Parameter]
    public GasCompositionEvent GasCompositionEvent { get; set; }

    [Inject]
    private IScopedMediator Mediator { get; set; }

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await LoadDataAsync();

        await base.OnInitializedAsync();
    }

    private async Task LoadDataAsync()
    {
        try
        {
            isLoading = true;

            // The window is centred on the event in local time. For example, an event at 12:00
            // local gives a range from 11:50 to 12:10.
            var startOfRange = GasCompositionEvent.EventTime.ToLocalTime().AddMinutes(-10);
            var endOfRange = GasCompositionEvent.EventTime.ToLocalTime().AddMinutes(10);

            // Task.WhenAll returns the results in tag order. If any query throws, execution jumps
            // to the catch, so no partial data is stored.
            var results = await Task.WhenAll(tags.Select(tag =>
                            Mediator.SendAsync(
                                new Domain.Uniformances.Queries.UniformanceDataQuery
                                {
                                    TagName = tag,
                                    Start = startOfRange,
                                    End = endOfRange,
                                    IsRawData = false,
                                    SampleInterval = 60 * 1000,
                                },
                                CancellationToken.None)));


            uniformanceDatas.Clear();
            foreach (var result in results)
            {
                // Empty results are skipped because First() would throw on an empty collection.
                if (result.Data.Any())
                {
                    var firstValue = result.Data.First();
                    uniformanceDatas[firstValue.TagName] = result.Data;
                }
            }

            var totalValues = new List<UniformanceData>();
            foreach (var key in uniformanceDatas.Keys)
            {
                var values = uniformanceDatas[key];
                if (values.Any())
                {
                    if (!totalValues.Any())
                    {
                        // The first tag with data sets the starting timestamps of the totals.
                        // Every point starts at zero, so each tag only adds to it.
                        totalValues = values.Select(d => new UniformanceData
                        {
                            Timestamp = d.Timestamp,
                            Value = 0,
                        }).ToList();
                    }

                    foreach (var value in values)
                    {
                        // Summing is by timestamp: each sample is added to the total with the same
                        // timestamp, and a timestamp not yet present starts a new total.
                        var total = totalValues.FirstOrDefault(t => Equals(t.Timestamp, value.Timestamp));
                        // Timestamps missing from the first tag's series are added here, so a tag
                        // sampled at other times still contributes to the total.
                        if (total == null)
                        {
                            total = new UniformanceData
                            {
                                Timestamp = value.Timestamp,
                                Value = 0,
                            };
                            totalValues.Add(total);
                        }
                        total.Value += value.Value;
                    }
                }
            }
            totalValues = totalValues.OrderBy(t => t.Timestamp).ToList();


            // The per-tag series are discarded. For example, C1 at 80 and C2 at 10 for the same
            // minute leave a single point of 90.
            uniformanceDatas.Clear();
            uniformanceDatas["Total Value"] = totalValues;
            isLoading = false;
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }

    private async Task AcknowledgeAsync()
    {
        try
        {
            var result = await Mediator.SendAsync(
                new Domain.FaultDetections.Commands.AcknowledgeGasCompositionEventCommand
                {
                    GasCompositionEvent = GasCompositionEvent
                });
            // A failed result shows its message as an error, and the return stops the success
            // notice from also appearing.
            if (result.Failure)
            {
                BrinotroNotificationService.NotifyError(result.Message, "Error");
                return;
            }

            BrinotroNotificationService.NotifySuccess("Event acknowledged successfully.");
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }
}
