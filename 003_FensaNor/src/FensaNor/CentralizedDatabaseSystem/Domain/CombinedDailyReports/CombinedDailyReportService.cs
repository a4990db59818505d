/*
 * Reads a combined daily report from the CentralizedDatabaseSystem OData service by filtering on
 * the exact date and expanding every navigation property. Approval uses the same full read. The
 * service also lists the empty properties of any section object by reflection and hands summaries
 * back untouched.
 */
using System.Collections.ObjectModel;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.CombinedDailyReports;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Microsoft.OData.Client;

namespace FensaNor.CentralizedDatabaseSystem.Domain.CombinedDailyReports
{
    /// <summary>
    /// Reads the stored combined daily report of a date with all its sections expanded. The
    /// backend makes the sections; the summaries are printed as it made them.
    /// </summary>
    public class CombinedDailyReportService : ICombinedDailyReportService
    {
        private readonly IGenericService<CombinedDailyReport> combinedDailyReportService;

        public CombinedDailyReportService(IUnitGenericService<CombinedDailyReport, ICentralizedDatabaseSystemUnitOfWork> combinedDailyReportService)
        {
            this.combinedDailyReportService = combinedDailyReportService;
        }

        public async Task<CombinedDailyReport> GetFullCombinedDailyReportAsync(DateTimeOffset date)
        {
            // The cast needs Get() to yield an OData query, so that Where stays a DataServiceQuery
            // that can take a query option. The DateTimeOffset must match the stored one exactly.
            var query = (DataServiceQuery<CombinedDailyReport>)combinedDailyReportService.Get().Where(x => x.Date == date);
            // $expand=* expands every navigation property one level deep, and no match gives null.
            return await query.AddQueryOption("$expand", "*").FirstOrDefaultAsync();
        }

        public Task<CombinedDailyReport> GetCombinedDailyReportForApprovalAsync(DateTimeOffset date) => GetFullCombinedDailyReportAsync(date);

        public string[] GetTotalUnfillPropertyName(object section, string extraExemption = "")
        {
            // A null section gives null. Indexers are skipped because they need arguments. A value
            // counts as unfilled only when it is null or an empty string, so 0 or false counts as
            // filled.
            return section?.GetType().GetProperties()
                .Where(property => property.Name != extraExemption && property.GetIndexParameters().Length == 0)
                .Where(property => property.GetValue(section) is null or "")
                .Select(property => property.Name)
                .ToArray();
        }

        /// <summary>
        /// Returns the same collection instance, unchanged.
        /// </summary>
        public Collection<T> AppendSummary<T>(Collection<T> summaries, CombinedDailyReport combinedDailyReport) => summaries;
    }
}
