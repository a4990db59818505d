/*
 * Shows four condensate metering event counts (today, month to date, year to date, and events
 * neither acknowledged nor rejected) as AntDesign statistic cards. On initialization it sends four
 * count queries through the scoped mediator and stores each result's Data in its own field. A
 * loading flag drives a spinner on every card while the queries run. The render tree is built by
 * hand: one row div holds the four cards, and each card is emitted inside its own region.
 */
using AntDesign;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Acknowledgements;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CondensateEscapes;
using FensaNor.CentralizedDatabaseSystem.Domain.CondensateEscapes.Queries;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace FensaNor.CentralizedDatabaseSystem.Shared.CondensateEscapes;

public class CondensateMeteringEventDashboard : ComponentBase
{
    /// <summary>
    /// Applied as the ValueStyle of every card's Statistic, so all four numbers share one look.
    /// </summary>
    private const string StatisticValueStyle = "font-size: 2.5rem; color: var(--statistics-text-color); font-weight: 600; text-align: right;";

    [Inject]
    private IScopedMediator Mediator { get; set; }

    private int todayEventCounts;
    private int monthToDateEventCounts;
    private int yearToDateEventCounts;
    private int totalUnacknowledgedEventCounts;

    /// <summary>
    /// Read by each card's Spin when it renders, so the spinner shows until all four counts have
    /// been stored.
    /// </summary>
    private bool isLoadingDashboardData;

    protected override async Task OnInitializedAsync()
    {
        await ReloadDashboardDataAsync();
    }

    /// <summary>
    /// All four queries are started before the first await, so they can run at the same time. Their
    /// results are then read one after another in a fixed order.
    /// </summary>
    private async Task ReloadDashboardDataAsync()
    {
        isLoadingDashboardData = true;

        // Local time decides which day counts as today. On 15 March, for example, month to date
        // covers 1 March to 15 March and year to date covers 1 January to 15 March, with both ends
        // included.
        var today = System.DateTime.Now;
        var todayDate = new Microsoft.OData.Edm.Date(today.Year, today.Month, today.Day);
        var startOfMonth = new Microsoft.OData.Edm.Date(today.Year, today.Month, 1);
        var startOfYear = new Microsoft.OData.Edm.Date(today.Year, 1, 1);

        var todayEventCountTask = Mediator.SendAsync<Result<int>>(new CondensateMeteringEventCountQuery(x => x.Date == todayDate));
        var monthToDateEventCountTask = Mediator.SendAsync<Result<int>>(new CondensateMeteringEventCountQuery(x => x.Date >= startOfMonth && x.Date <= todayDate));
        var yearToDateEventCountTask = Mediator.SendAsync<Result<int>>(new CondensateMeteringEventCountQuery(x => x.Date >= startOfYear && x.Date <= todayDate));
        // This count has no date filter. It includes every event whose status is anything other
        // than Acknowledged or Rejected.
        var totalUnacknowledgedEventCountTask = Mediator.SendAsync<Result<int>>(new CondensateMeteringEventCountQuery(x => x.Acknowledgement != AcknowledgementStatus.Acknowledged && x.Acknowledgement != AcknowledgementStatus.Rejected));

        todayEventCounts = (await todayEventCountTask).Data;
        monthToDateEventCounts = (await monthToDateEventCountTask).Data;
        yearToDateEventCounts = (await yearToDateEventCountTask).Data;
        totalUnacknowledgedEventCounts = (await totalUnacknowledgedEventCountTask).Data;

        // Cleared only after every await has finished. When OnInitializedAsync completes, the
        // component renders again and the cards show their values without the spinner.
        isLoadingDashboardData = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row mb-1");

        // The outer sequence numbers 3 to 6 tell the four cards apart. Their inner numbering
        // restarts inside each region.
        BuildStatisticCard(builder, 3, todayEventCounts,
            "M8 7V3m8 4V3m-9 8h10M5 21h14a2 2 0 002-2V7a2 2 0 00-2-2H5a2 2 0 00-2 2v12a2 2 0 002 2z",
            "Today's Events", "text-lg truncate font-semibold text-base-content");
        BuildStatisticCard(builder, 4, monthToDateEventCounts,
            "M9 19v-6a2 2 0 00-2-2H5a2 2 0 00-2 2v6a2 2 0 002 2h2a2 2 0 002-2zm0 0V9a2 2 0 012-2h2a2 2 0 012 2v10m-6 0a2 2 0 002 2h2a2 2 0 002-2m0 0V5a2 2 0 012-2h2a2 2 0 012 2v14a2 2 0 01-2 2h-2a2 2 0 01-2-2z",
            "MTD", "text-lg font-semibold text-base-content");
        BuildStatisticCard(builder, 5, yearToDateEventCounts,
            "M13 7h8m0 0v8m0-8l-8 8-4-4-6 6",
            "YTD", "text-lg font-semibold text-base-content");
        BuildStatisticCard(builder, 6, totalUnacknowledgedEventCounts,
            "M12 8v4l3 3m6-3a9 9 0 11-18 0 9 9 0 0118 0z",
            "Pending Acknowledgement", "text-sm truncate font-semibold text-base-content");

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildStatisticCard(RenderTreeBuilder builder, int sequence, int value, string iconPath, string label, string labelClass)
    {
        // The region scopes this card's sequence numbers, so the 0–8 used below can repeat across
        // calls without clashing.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-md-3 p-1");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "card border border-base-300 bg-base-100");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "card-body p-3");
        builder.OpenComponent<Spin>(6);
        builder.AddAttribute(7, "Spinning", isLoadingDashboardData);
        // The lambda captures the value passed in and builds the Statistic only when Spin renders
        // its child content.
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(statisticBuilder =>
        {
            statisticBuilder.OpenComponent<Statistic<int>>(0);
            statisticBuilder.AddAttribute(1, "Value", value);
            statisticBuilder.AddAttribute(2, "ValueStyle", StatisticValueStyle);
            statisticBuilder.AddAttribute(3, "TitleTemplate", (RenderFragment)(titleBuilder =>
            {
                // The icon path, CSS class and label are concatenated verbatim into one markup
                // string that forms the card title.
                titleBuilder.AddMarkupContent(0,
                    "<div class=\"flex items-center gap-3\"><div class=\"p-2 bg-base-100 rounded-lg\">"
                    + "<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"h-6 w-6 text-base-content\" fill=\"none\" viewBox=\"0 0 24 24\" stroke=\"currentColor\">"
                    + "<path stroke-linecap=\"round\" stroke-linejoin=\"round\" stroke-width=\"2\" d=\"" + iconPath + "\"></path></svg></div>\n"
                    + "<span class=\"" + labelClass + "\">" + label + "</span></div>");
            }));
            statisticBuilder.CloseComponent();
        }));
        // Closes the Spin, then the three divs, then the region, in the reverse of the order they
        // were opened, so the render tree stays balanced.
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
