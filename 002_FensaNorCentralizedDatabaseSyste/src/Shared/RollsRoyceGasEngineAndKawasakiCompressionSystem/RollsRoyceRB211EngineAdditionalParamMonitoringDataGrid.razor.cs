/*
 * Blazor component code-behind for a grid of daily engine monitoring records: it takes data,
 * paging and display options as parameters and hands filtering and reloading to a generic
 * DailyDataGrid instance. CommonFilter and ReloadAsync both go through DailyDataGrid, so that
 * property must be assigned before either is used.
 */
using FensaNor.CentralizedDatabaseSystem.Models;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.RollsRoyceGasEngineAndKawasakiCompressionSystems;
using Microsoft.AspNetCore.Components;
using Radzen;
using System.Collections.ObjectModel;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Forms;

namespace FensaNor.CentralizedDatabaseSystem.Shared.RollsRoyceGasEngineAndKawasakiCompressionSystem
{
    public partial class RollsRoyceRB211EngineAdditionalParamMonitoringDataGrid
    {
        [Parameter]
        public Collection<DailyRollsRoyceRB211EngineAdditionalParamMonitoring> Data { get; set; }

        /// <summary>
        /// Paired with Data by Blazor naming convention, so a parent can bind Data two-way.
        /// </summary>
        [Parameter]
        public EventCallback<Collection<DailyRollsRoyceRB211EngineAdditionalParamMonitoring>> DataChanged { get; set; }
        [Parameter]
        public EventCallback<LoadDataArgs> LoadData { get; set; }
        [Parameter]
        public bool ShowRefreshButton { get; set; }
        [Parameter]
        public bool PagerAlwaysVisible { get; set; } = false;
        [Parameter]
        public bool ShowDateColumn { get; set; }
        [Parameter]
        public DateTimeOffset? ReportDate { get; set; }
        public CommonFilter CommonFilter
        {
            // Both accessors use DailyDataGrid directly and keep no local copy, so touching
            // CommonFilter while DailyDataGrid is null throws a NullReferenceException.
            get => DailyDataGrid.CommonFilter;
            set
            {
                DailyDataGrid.CommonFilter = value;
            }
        }
        public DailyDataGrid<DailyRollsRoyceRB211EngineAdditionalParamMonitoring, RollsRoyceRB211EngineAdditionalParamMonitoringDialog> DailyDataGrid { get; set; }
        public Task ReloadAsync()
        {
            // Returns the grid's own task, so callers can await the reload.
            return DailyDataGrid.ReloadAsync(true);
        }
    }
}
