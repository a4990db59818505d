/*
 * Loads unscheduled deferment records from separate gas and oil detail sources and shows them as
 * one paged grid. LoadDataAsync takes the grid's LoadDataArgs and opens a fresh service scope. It
 * builds one query per source, with the optional Year and Month filters and the grid's filters and
 * sorts, and maps each result into the shared MasterDeferment row type. The merged rows are sorted
 * by cumulative volume, counted into Count, and cut to the requested page in memory, leaving items
 * as the page to display. ReloadAsync restarts this cycle from the first page.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

using Brinotro.Core.Domain.Extensions;

using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;

using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

using Radzen;
using Radzen.Blazor;

using static Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers;

using Brinotro.Core.Domain.Services;

using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

public partial class MasterDefermentDetailGrid
{
    /// <summary>
    /// Radzen grid reference. It is only usable after the component has rendered, so ReloadAsync
    /// depends on that first render.
    /// </summary>
    private RadzenDataGrid<MasterDeferment> grid;
    /// <summary>
    /// Total number of merged gas and oil rows before paging, so the pager can show every page, not
    /// just the current one.
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// Set to true when a load starts and false once the page has been cut and the state refreshed.
    /// </summary>
    public bool isLoading { get; set; }
    /// <summary>
    /// Optional year filter. When null, rows from every year are loaded. It is compared as text, so
    /// 2023 matches a stored Year of "2023".
    /// </summary>
    [Parameter] public int? Year { get; set; }
    /// <summary>
    /// Optional month number. It is turned into an English month name by GetMonthString before
    /// comparison, so 3 matches a stored Month of "March".
    /// </summary>
    [Parameter] public int? Month { get; set; }
    [Inject]
    private IServiceProvider ServiceProvider { get; set; }
    [Inject]
    private IStringLocalizer<Resource> stringLocalizer { get; set; }
    /// <summary>
    /// The current page of merged rows. Each load rebuilds it from scratch rather than adding to
    /// the previous contents.
    /// </summary>
    private List<MasterDeferment> items;

    /// <summary>
    /// Returns the grid to its first page with a forced reload, so the data is queried again from
    /// page one.
    /// </summary>
    public Task ReloadAsync()
    {
        return grid.FirstPage(true);
    }

    /// <summary>
    /// Resolves the gas service from the given scope, so its lifetime ends when that scope is
    /// disposed.
    /// </summary>
    private IGenericService<GasDefermentDetail> GetGasDefermentGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<GasDefermentDetail, ICentralizedDatabaseSystemUnitOfWork>>();
    }

    private IGenericService<OilDefermentDetail> GetOilDefermentGenericService(IServiceScope serviceScope)
    {
        return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<OilDefermentDetail, ICentralizedDatabaseSystemUnitOfWork>>();
    }

    async Task LoadDataAsync(LoadDataArgs args)
    {
        isLoading = true;
        // The scope is disposed when the method returns. Both queries are therefore fully read
        // with ToCollectionAsync before that point.
        using var serviceScope = ServiceProvider.CreateScope();

        IGenericService<GasDefermentDetail> gasDefermentGenericService;
        IGenericService<OilDefermentDetail> oilDefermentGenericService;

        gasDefermentGenericService = GetGasDefermentGenericService(serviceScope);
        oilDefermentGenericService = GetOilDefermentGenericService(serviceScope);

        // These calls only build queries. Nothing is fetched until ToCollectionAsync, so each
        // Where below adds to the query that is eventually sent.
        var gasDefermentQuery = gasDefermentGenericService.Get();
        var oilDefermentQuery = oilDefermentGenericService.Get();
        if (Year != null)
        {
            gasDefermentQuery = gasDefermentQuery.Where(x => x.Year == Year.ToString());
            oilDefermentQuery = oilDefermentQuery.Where(x => x.Year == Year.ToString());
        }

        if (Month != null)
        {
            gasDefermentQuery = gasDefermentQuery.Where(x => x.Month == GetMonthString(Month));
            oilDefermentQuery = oilDefermentQuery.Where(x => x.Month == GetMonthString(Month));        
        }

        // Only unscheduled downtime counts, and rows whose primary cause is Production are
        // excluded. args.Skip and args.Top are not passed here, so each source returns every
        // matching row and paging happens later over the merged list.
        var gasDefermentItems = await gasDefermentQuery.Where(x => x.DowntimeCategory == DefermentDetailDowntimeCategory.UNSCHEDULED
                                                           && x.PrimaryCause != DefermentDetailPrimaryCause.Production)
                                                  .AppendQuery(args.Filters, null, null, args.Sorts)
                                                  .ToCollectionAsync();

        // Gas rows are copied into the common row shape. StartDateUI and EndDateUI fill the
        // non-nullable StartDate and EndDate.
        items = gasDefermentItems.Select(x => new MasterDeferment
        {
            Reporting = x.Reporting,
            Field = x.Field,
            Facility_Platform = x.Facility_Platform,
            DowntimeCategory = x.DowntimeCategory,
            StartDate = x.StartDateUI,
            EndDate = x.EndDateUI,
            PrimaryCause = x.PrimaryCause,
            SecondaryCause = x.SecondaryCause,
            CumulativeVolume_kb = x.CumulativeVolume_kb,
            AnnualizedLoss_MMscfd = x.AnnualizedLoss_MMscfd,
            DowntimeType = x.DowntimeType,
            ProblemStatement_Remark = x.ProblemStatement_Remark,
            WayForwardDescription = x.WayForwardDescription,
            Status = x.Status,
            HLCapacity = x.HLCapacity,
            LYCapacity = x.LYCapacity,
            BUCapacity = x.BUCapacity,
            MonthlyLoss_MMscfd = x.MonthlyLoss_MMscfd,
            HL_Loss_MMscfd = x.HL_Loss_MMscfd,
            LY_Loss_MMscfd = x.LY_Loss_MMscfd,
            BU_Loss_MMscfd = x.BU_Loss_MMscfd,
            Month = x.Month,
            Year = x.Year,
            DurationDay = x.DurationDay,
            TotalDays = x.TotalDays,
        }).ToList();

        // Grid filters and sorts are applied a second time, against the oil source. They
        // must use property names that exist on OilDefermentDetail.
        var oilDefermentItems = await oilDefermentQuery
            .Where(x => x.DowntimeCategory == DefermentDetailDowntimeCategory.UNSCHEDULED
                     && x.PrimaryCause != DefermentDetailPrimaryCause.Production)
                         .AppendQuery(args.Filters, null, null, args.Sorts)
                         .ToCollectionAsync();
        // Oil rows are appended after gas rows. Paging is applied to the merged list below.
        this.items.AddRange(oilDefermentItems.Select(x => new MasterDeferment
        {
            Reporting = x.Reporting,
            Field = x.Field,
            Facility_Platform = x.Facility_Platform,
            DowntimeCategory = x.DowntimeCategory,
            StartDate = x.StartDateUI,
            EndDate = x.EndDateUI,
            PrimaryCause = x.PrimaryCause,
            SecondaryCause = x.SecondaryCause,
            CumulativeVolume_kb = x.CumulativeVolume_kb,
            AnnualizedLoss_MMscfd = x.AnnualizedLoss_MMscfd,
            DowntimeType = x.DowntimeType,
            ProblemStatement_Remark = x.ProblemStatement_Remark,
            WayForwardDescription = x.WayForwardDescription,
            Status = x.Status,
            HLCapacity = x.HLCapacity,
            LYCapacity = x.LYCapacity,
            BUCapacity = x.BUCapacity,
            MonthlyLoss_MMscfd = x.MonthlyLoss_MMscfd,
            HL_Loss_MMscfd = x.HL_Loss_MMscfd,
            LY_Loss_MMscfd = x.LY_Loss_MMscfd,
            BU_Loss_MMscfd = x.BU_Loss_MMscfd,
            Month = x.Month,
            Year = x.Year,
            DurationDay = x.DurationDay,
            TotalDays = x.TotalDays,
        }).ToList());

        // Sorting happens in memory over all merged rows, so it runs after the grid's own sort was
        // applied to each source. The descending order by CumulativeVolume_kb replaces any sort the
        // user chose across the merged list. Rows with a null volume sort last.
        this.items = items.OrderByDescending(x => x.CumulativeVolume_kb).ToList();
        // Count reflects the merged gas and oil result set; the page is then cut from it.
        Count = items.Count;
        // Example: 45 merged rows with Skip 20 and Top 10 keep rows 21 to 30, while Count stays
        // 45. If Top is missing, all remaining rows are kept.
        this.items = items.Skip(args.Skip ?? 0).Take(args.Top ?? Count).ToList();
        isLoading = false;
        // Re-renders the component so the grid picks up the new items and Count.
        StateHasChanged();

    }

    /// <summary>
    /// Maps a month number to the English month name that the stored Month column holds.
    /// </summary>
    public string GetMonthString(int? month)
    {
        if (month != null)
        {
            switch (month)
            {
                case 1:
                    return "January";
                case 2:
                    return "February";
                case 3:
                    return "March";
                case 4:
                    return "April";
                case 5:
                    return "May";
                case 6:
                    return "June";
                case 7:
                    return "July";
                case 8:
                    return "August";
                case 9:
                    return "September";
                case 10:
                    return "October";
                case 11:
                    return "November";
                case 12:
                    return "December";
            }
        }
        // Null and any number outside 1 to 12 both reach this return, so they filter as "January".
        return "January";
    }

    /// <summary>
    /// Common row shape for both gas and oil records. It holds only the columns the two detail
    /// types share, so both sources can be listed in one grid.
    /// </summary>
    internal class MasterDeferment
    {
        public string? Reporting { get; set; }
        public string? Field { get; set; }
        public string? Facility_Platform { get; set; }
        public DefermentDetailDowntimeCategory? DowntimeCategory { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DefermentDetailPrimaryCause? PrimaryCause { get; set; }
        public DefermentDetailSecondaryCause? SecondaryCause { get; set; }
        /// <summary>
        /// The key for the descending sort over the merged list.
        /// </summary>
        public decimal? CumulativeVolume_kb { get; set; }
        public decimal? AnnualizedLoss_MMscfd { get; set; }
        public DefermentDetailDowntimeType? DowntimeType { get; set; }
        public string? ProblemStatement_Remark { get; set; }
        public string? WayForwardDescription { get; set; }
        public DefermentDetailStatus? Status { get; set; }
        public decimal? HLCapacity { get; set; }
        public decimal? LYCapacity { get; set; }
        public decimal? BUCapacity { get; set; }
        public decimal? MonthlyLoss_MMscfd { get; set; }
        public decimal? HL_Loss_MMscfd { get; set; }
        public decimal? LY_Loss_MMscfd { get; set; }
        public decimal? BU_Loss_MMscfd { get; set; }
        /// <summary>
        /// Month and Year are kept as text, matching the string values the Year and Month filters
        /// compare against.
        /// </summary>
        public string? Month { get; set; }
        public string? Year { get; set; }
        public double? DurationDay { get; set; }
        public int? TotalDays { get; set; }
    }
}
