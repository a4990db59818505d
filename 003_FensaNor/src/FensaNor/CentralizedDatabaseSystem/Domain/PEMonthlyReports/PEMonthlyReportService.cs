/*
 * Loads the production-and-sales report stored for one exact date, together with its daily sales,
 * metering, field, reservoir, well and per-well calculation records, through the injected generic
 * service. When no report matches, callers get null. When one is found, any of its four monthly
 * summary records (HIP sale, FPSO sale, HIP field, FPSO field) that came back missing is replaced
 * by an empty record dated to the report. Callers can then read those four properties without null
 * checks. The service holds no other state.
 */
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.FieldMY;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SalesMY;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellProductionCalculations;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;


namespace FensaNor.CentralizedDatabaseSystem.Domain.PEMonthlyReports
{
    public class PEMonthlyReportService : IPEMonthlyReportService
    {
        /// <summary>
        /// Supplies the queryable source of reports; it is only read here, and the created
        /// placeholders are never passed back to it.
        /// </summary>
        private readonly IUnitGenericService<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport, ICentralizedDatabaseSystemUnitOfWork> service;

        public PEMonthlyReportService(IUnitGenericService<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.PEReports.PEReport, ICentralizedDatabaseSystemUnitOfWork> service)
        {
            this.service = service;
        }

        /// <summary>
        /// Matches on exact equality: DateTimeOffset compares instants, so 2024-03-01 00:00 +07:00
        /// matches 2024-02-29 17:00 +00:00 but not 2024-03-01 00:00 +00:00. If several reports
        /// share that instant, only one is returned.
        /// </summary>
        public async Task<PEReport> GetPEMonthlyReportAsync(DateTimeOffset date)
        {
            // Each Include asks for that related collection or record to be loaded with the
            // report, so the returned object is populated without further queries for these
            // members; a relation left out here would come back unloaded.
            var item = await service.Get()
                .Include(x => x.DailyHIPSales)
                .Include(x => x.DailyFPSOSales)
                .Include(x => x.DailyGasMeterings)
                .Include(x => x.DailyCondensateCalculateds)
                .Include(x => x.MonthlyHIPSale)
                .Include(x => x.MonthlyFPSOSale)
                .Include(x => x.DailyHIPFieldDs)
                .Include(x => x.DailyFPSOFieldDs)
                .Include(x => x.MonthlyHIPFieldMY)
                .Include(x => x.MonthlyFPSOFieldMY)
                .Include(x => x.MonthlyReservoirs)
                .Include(x => x.MonthlyReservoirProductions)
                .Include(x => x.MonthlyWellProductions)
                .Include(x => x.MonthlyWellTests)
                .Include(x => x.DailyEstimatedWellGasProductions)
                .Include(x => x.DailyAllocatedWellGasProductions)
                .Include(x => x.DailyEstimatedWellCondensateProductions)
                .Include(x => x.DailyAllocatedWellCondensateProductions)
                .Include(x => x.DailyEstimatedWellWaterProductions)
                .Include(x => x.DailyAllocatedWellWaterProductions)
                .Include(x => x.DailyHL1WellProductionCalculations)
                .Include(x => x.DailyHL2WellProductionCalculations)
                .Include(x => x.DailyHL3WellProductionCalculations)
                .Include(x => x.DailyHL4WellProductionCalculations)
                .Include(x => x.DailyHL5WellProductionCalculations)
                .Include(x => x.DailyHL6WellProductionCalculations)
                .Include(x => x.DailyHL7WellProductionCalculations)
                .Include(x => x.DailyHL8WellProductionCalculations)
                .Include(x => x.DailyHL9WellProductionCalculations)
                .Include(x => x.DailyHL10WellProductionCalculations)
                .Include(x => x.DailyHL11WellProductionCalculations)
                .Include(x => x.DailyHL12WellProductionCalculations)
                .Include(x => x.DailyHM1WellProductionCalculations)
                .Include(x => x.DailyHM2WellProductionCalculations)
                .Include(x => x.DailyHM3WellProductionCalculations)
                .Include(x => x.DailyHM4WellProductionCalculations)
                .Include(x => x.DailyHM5WellProductionCalculations)
                .Include(x => x.DailyLA1WellProductionCalculations)
                .Include(x => x.DailyLA2WellProductionCalculations)
                .Include(x => x.DailyLA3WellProductionCalculations)
                .Include(x => x.DailyBU1ST1WellProductionCalculations)
                .Include(x => x.DailyBU2WellProductionCalculations)
                .Include(x => x.DailyBU3WellProductionCalculations)
                .Where(x => x.Date == date)
                .FirstOrDefaultAsync();


            if (item == null)
            {
                // For the reference type PEReport this is null, so the placeholder steps below
                // only run for a found report.
                return default;
            }

            if (item.MonthlyHIPSale == null)
            {
                // The placeholder takes the report date as both its Date and its Month, so a
                // report dated 2024-03-15 gets a record whose Month is also 2024-03-15, not the
                // first of the month.
                item.MonthlyHIPSale = new MonthlyHIPSale { Date = item.Date, Month = item.Date };
            }

            if (item.MonthlyFPSOSale == null)
            {
                item.MonthlyFPSOSale = new MonthlyFPSOSale { Date = item.Date, Month = item.Date };
            }


            if (item.MonthlyHIPFieldMY == null)
            {
                item.MonthlyHIPFieldMY = new MonthlyHIPFieldMY { Date = item.Date, Month = item.Date };
            }

            if (item.MonthlyFPSOFieldMY == null)
            {
                item.MonthlyFPSOFieldMY = new MonthlyFPSOFieldMY { Date = item.Date, Month = item.Date };
            }

            // Any placeholders exist only on this returned object; nothing in this method saves
            // them.
            return item;
        }
    }
}
