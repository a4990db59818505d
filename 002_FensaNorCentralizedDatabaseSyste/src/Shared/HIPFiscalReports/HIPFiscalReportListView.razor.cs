/*
 * Filters and reloads a fiscal report list. A status chosen from the menu is stored, then written
 * into the list's filter along with the current search text and date range before the list
 * reloads; hIPFiscalReportList must be non-null by then.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.OData.Edm;
using System;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.HIPFiscalReports
{
    public partial class HIPFiscalReportListView : ComponentBase
    {
        const string All = "All";

        private HIPFiscalReportList hIPFiscalReportList;
        private DateRange dateRange = new();
        private string statusSelected = "All";
        private string search;

        [Parameter]
        public Date? ReportDate { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        /// <summary>
        /// A null status makes GetStatusFilter fall back to the stored menu selection.
        /// </summary>
        private async Task ReloadAsync() => await ReloadAsync((string)null);

        private async Task ReloadAsync(string status)
        {
            hIPFiscalReportList.Filter.Status = GetStatusFilter(status);
            hIPFiscalReportList.Filter.Search = search;
            hIPFiscalReportList.Filter.DateRange = dateRange;
            await hIPFiscalReportList.ReloadAsync(null);

            StateHasChanged();
        }

        private string GetStatusFilter(string status = null)
        {
            status ??= statusSelected;
            // Selecting "All" yields null, which clears the status filter instead of matching a
            // literal status.
            return status == All ? null : status;
        }

        private Task OnMenuItemSelectAsync(string status)
        {
            // Stored so that later parameterless reloads keep this status.
            statusSelected = status;
            return ReloadAsync(status);
        }
    }
}
