/*
 * Runs a raw well test page: it holds the chosen well name and a date range, listens to a month
 * filter, and reloads the daily grid with the current well name whenever the range or the well
 * changes. The filter's change event is hooked after the first render, when the filter reference
 * exists, and unhooked again on disposal.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public partial class RawWellTestManagement : ComponentBase, IDisposable
    {
        private DailyRawWellTestDataGrid dailyWellTestDataGrid;
        /// <summary>
        /// Starts empty; OnInitialized fills in a default month, and OnAfterRender then overwrites
        /// it with the month filter's own range.
        /// </summary>
        private DateRange dateRange = new();
        private HorizontalMonthFilterComponent monthFilter;
        private string[] wells = new[]
        {
            "HL-1", "HL-2", "HL-3", "HL-4", "HL-5",
            "HL-6", "HL-7", "HL-8", "HM-1", "HM-2",
            "HL-9", "HL-10", "HL-11ST1", "HL-12", "HM-3",
            "HM-4", "HM-5", "LA-1", "LA-2RD", "LA-3",
            "BU-1ST1", "BU-2", "BU-3"
        };
        private string wellName;
        private string selectedWellName;

        [Inject]
        private IScopedMediator Mediator { get; set; } = default!;

        public Task ReloadAsync()
        {
            this.StateHasChanged();
            return dailyWellTestDataGrid.ReloadAsync(wellName);
        }

        #region Filters OnChange Events
        /// <summary>
        /// Component references such as monthFilter are set only after rendering, so the
        /// subscription waits for the first render; removing the handler before adding it keeps
        /// exactly one subscription.
        /// </summary>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if (firstRender && monthFilter is not null)
            {
                dateRange.Start = monthFilter.Start;
                dateRange.End = monthFilter.End;
                monthFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
                monthFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            var today = DateTime.Now;
            // Drops the time of day so the range starts at midnight.
            dateRange.Start = new DateTime(today.Year, today.Month, today.Day);
            // End is the day before the same date next month; a start of 15 March gives an end of
            // 14 April.
            dateRange.End = dateRange.Start.Value.AddMonths(1).AddDays(-1);
        }

        private Task OnDateFilterChangedAsync(DateRange dateRange)
        {
            // Copies the values into this component's own instance instead of keeping the object
            // passed by the event.
            this.dateRange.Start = dateRange.Start;
            this.dateRange.End = dateRange.End;
            return ReloadAllGridsAsync();
        }

        private Task ReloadAllGridsAsync()
        {
            return dailyWellTestDataGrid.ReloadAsync(wellName);
        }

        private Task OnWellChangedAsync(string wellName)
        {
            // Stored so that later date changes reload the grid for the same well.
            this.wellName = wellName;
            return ReloadAllGridsAsync();
        }
        #endregion

        #region Disposable pattern
        public void Dispose()
        {
            // The grid reference is set only once it has rendered, hence the null check.
            dailyWellTestDataGrid?.Dispose();
            // Unhooks the handler added in OnAfterRender so the filter stops calling back into
            // this disposed component.
            monthFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
        }

        #endregion
    }
}
