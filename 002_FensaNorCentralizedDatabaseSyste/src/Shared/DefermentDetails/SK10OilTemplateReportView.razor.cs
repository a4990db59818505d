/*
 * Shows one yearly oil report in a shared template table and lets the user switch years and export
 * to Excel. On initialization it loads every report's year, newest first, then loads the report
 * for the first year in that list. Picking a menu item reloads the report for that item's year.
 * Each load opens its own service scope, queries the report service, stores the result in Items or
 * YearList and requests a re-render, which passes the data and both handlers to
 * TemplateReportTable.Render.
 */
namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails
{
    #region Usings

    using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;
    using FensaNor.CentralizedDatabaseSystem.Domain;
    using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
    using Microsoft.AspNetCore.Components;
    using Microsoft.Extensions.DependencyInjection;
    using AntDesign;
    using System.Linq.Expressions;
    using Microsoft.Extensions.Localization;
    using Microsoft.JSInterop;
    using System.Net.Http.Json;
    using System.Text.Json;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;
    using Brinotro.Core.Domain.Services;
    using Brinotro.Core.Domain.Extensions;

    #endregion

    public partial class SK10OilTemplateReportView : ComponentBase
    {
        #region Variables
        private bool isCollapsed = false;
        private Menu menu;
        #endregion

        #region Properties
        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private SK10OilTemplateReport Items { get; set; }

        private List<int> YearList { get; set; }
        #endregion

        #region Standard-Methods

        protected override async Task OnInitializedAsync()
        {
            // Years must be loaded before data because the default year is taken from this list;
            // with years 2021, 2023 and 2022 the descending list starts at 2023, which is loaded.
            // With no years, Items stays null.
            await LoadYearAsync();

            if (YearList.Count > 0)
                await LoadDataAsync(YearList.FirstOrDefault());
        }

        private async Task OnMenuItemSelectAsync(MenuItem menuItem)
        {
            // The menu key must be a numeric year string, since Convert.ToInt16 throws on anything
            // else.
            await LoadDataAsync(Convert.ToInt16(menuItem.Key));
        }
        #endregion

        #region Load

        private IGenericService<SK10OilTemplateReport> GetGenericService(IServiceScope serviceScope)
        {
            // Resolved from the given scope, so the service lives only as long as the caller's
            // using block.
            return serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<SK10OilTemplateReport, ICentralizedDatabaseSystemUnitOfWork>>();
        }

        public async Task LoadDataAsync(int? selectedYear = null)
        {
            using (IServiceScope serviceScopeUser = ServiceProvider.CreateScope())
            {
                var genericService = GetGenericService(serviceScopeUser);

                // A null year falls back to the current calendar year from the local clock.
                if (selectedYear == null)
                {
                    Items = await genericService.Get().Where(x => x.Year == DateTime.Now.Year)
                    .FirstOrDefaultAsync();
                }
                else
                {
                    // FirstOrDefaultAsync leaves Items null when no report has this year.
                    Items = await genericService.Get().Where(x => x.Year == selectedYear)
                  .FirstOrDefaultAsync();
                }

                StateHasChanged();
            }
        }

        public async Task LoadYearAsync(int? selectedYear = null)
        {
            using (IServiceScope serviceScopeUser = ServiceProvider.CreateScope())
            {
                // Loads every report only to read its year.
                var v = await GetGenericService(serviceScopeUser).Get().ToCollectionAsync();

                YearList = v.Select(x => x.Year).OrderByDescending(x => x).ToList();

                StateHasChanged();
            }
        }
        #endregion

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
            => TemplateReportTable.Render(builder, this, "SK10 Oil", YearList, Items, OnMenuItemSelectAsync, ExportAsync);

        #region Export
        private async Task ExportAsync()
        {
            // Passes an element id and a file name to a JavaScript function named ExportToExcel on
            // the page.
            await JSRuntime.InvokeVoidAsync("ExportToExcel", "tableId", "SK10 Oil.xlsx", $"SK10 Oil");
        }

        #endregion    
    }
}
