/*
 * Code-behind for a Blazor component that keeps three well-test grids in step with a month filter
 * and a chosen well. On initialization it sets the range to the current calendar month and loads
 * the distinct well names through the mediator. After the first render it copies the month
 * filter's range and subscribes to its changes. A date or well change updates the shared state,
 * then reloads all three grids in parallel with the current well name.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Filters;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Wells.Queries;
using FensaNor.CentralizedDatabaseSystem.Shared.Views;
using MediatR;
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public partial class WellTestValidationManagement : ComponentBase, IDisposable
    {
        private DailyWellTestDataGrid dailyWellTestDataGrid;
        private WellTestValidationDataGrid wellTestValidationDataGrid;
        private AcceptedWellTestValidationDataGrid acceptedWellTestValidationDataGrid;
        /// <summary>
        /// This instance is changed field by field and never replaced.
        /// </summary>
        private DateRange dateRange = new DateRange();
        private HorizontalMonthFilterComponent monthFilter;
        private ICollection<string> wells = new List<string>();
        private string wellName;
        [Inject] IScopedMediator Mediator { get; set; }
        private string selectedWellName;

        public Task ReloadAsync()
        {
            // Queues a re-render of this component before the three grid reloads are awaited
            // together.
            StateHasChanged();

            return Task.WhenAll(
                dailyWellTestDataGrid.ReloadAsync(wellName),
                wellTestValidationDataGrid.ReloadAsync(wellName),
                acceptedWellTestValidationDataGrid.ReloadAsync(wellName));
        }

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            // Component references are assigned only after rendering, so the filter can first be
            // read here.
            if (firstRender && monthFilter is not null)
            {
                dateRange.Start = monthFilter.Start;
                dateRange.End = monthFilter.End;

                // Removing before adding keeps at most one subscription of this handler.
                monthFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
                monthFilter.OnDateRangeChanged += OnDateFilterChangedAsync;
            }            
        }

        protected override async Task OnInitializedAsync()
        {
            base.OnInitialized();

            var now = DateTime.Now;
            dateRange.Start = new DateTime(now.Year, now.Month, 1);
            // Start 1 March gives 1 April minus one day, so End is 31 March.
            dateRange.End = dateRange.Start.Value.AddMonths(1).AddDays(-1);

            var result = await Mediator.SendAsync(new DistinctWellNameQuery());
            wells = result.Data;
        }

        private Task OnDateFilterChangedAsync(DateRange dateRange)
        {
            // Copies the values instead of replacing the field, so the shared range object stays
            // the same.
            this.dateRange.Start = dateRange.Start;
            this.dateRange.End = dateRange.End;

            return ReloadAllGridsAsync();
        }

        private Task ReloadAllGridsAsync()
        {
            return Task.WhenAll(
                acceptedWellTestValidationDataGrid.ReloadAsync(wellName),
                dailyWellTestDataGrid.ReloadAsync(wellName),
                wellTestValidationDataGrid.ReloadAsync(wellName));
        }

        private Task OnWellChangedAsync(string wellName)
        {
            this.wellName = wellName;

            return ReloadAllGridsAsync();
        }

        public void Dispose()
        {
            // A grid reference stays null if it was never rendered, so each is disposed only if
            // present.
            dailyWellTestDataGrid?.Dispose();
            acceptedWellTestValidationDataGrid?.Dispose();
            wellTestValidationDataGrid?.Dispose();
            monthFilter.OnDateRangeChanged -= OnDateFilterChangedAsync;
        }
    }
}
