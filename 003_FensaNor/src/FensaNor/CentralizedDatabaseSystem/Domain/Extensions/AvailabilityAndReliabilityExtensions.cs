using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.AvailabilityAndReliabilityReport;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Extensions
{
    /// <summary>
    /// The figures the availability and reliability reports show. Uptime (on-duty) and standby
    /// count as available time, downtime is unplanned and maintenance planned interruption:
    /// availability = (uptime + standby) / all four, reliability = (uptime + standby) / all but
    /// maintenance. Null when the records hold no time.
    /// </summary>
    public static class AvailabilityAndReliabilityExtensions
    {
        public static double? Availability(this IEnumerable<DailyAvailabilityAndReliability> items)
            => Percentage(items, withPlannedInterruption: true);

        public static double? Reliability(this IEnumerable<DailyAvailabilityAndReliability> items)
            => Percentage(items, withPlannedInterruption: false);

        private static double? Percentage(IEnumerable<DailyAvailabilityAndReliability> items, bool withPlannedInterruption)
        {
            var available = items.Sum(x => (x.Uptime ?? 0) + (x.Standby ?? 0));
            var period = available + items.Sum(x => (x.Downtime ?? 0) + (withPlannedInterruption ? x.Maintenance ?? 0 : 0));
            return period == 0 ? null : (double)(available / period * 100);
        }

        /// <summary>
        /// The records dated (local time) within the given year.
        /// </summary>
        public static async Task<List<DailyAvailabilityAndReliability>> GetYearAsync(this IGenericService<DailyAvailabilityAndReliability> service, int year)
        {
            var start = new DateTimeOffset(new DateTime(year, 1, 1));
            var end = new DateTimeOffset(new DateTime(year + 1, 1, 1));
            var items = await service.Get().Where(x => x.Date >= start && x.Date < end).OrderBy(x => x.Date).ToCollectionAsync();
            return items.ToList();
        }
    }
}
