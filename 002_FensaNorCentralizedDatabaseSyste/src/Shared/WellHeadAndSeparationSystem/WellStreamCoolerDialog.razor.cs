/*
 * Code-behind for a dialog that shows or edits one daily well stream cooler record, given the
 * record, a menu action and custom columns as parameters; outside view mode it loads the well
 * stream cooler list on initialization.
 */
using Brinotro.Core.Domain.Extensions;
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHeadAndSeparationSystem
{
    public partial class WellStreamCoolerDialog: ComponentBase, IDailyDialog<DailyWellStreamCooler>
    {
        [Parameter]
        public DailyWellStreamCooler Item { get; set; }

        [Parameter]
        public int MenuAction { get; set; }

        [Parameter]
        public IEnumerable<ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn> CustomColumns { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = null!;

        /// <summary>
        /// Only the View value counts as viewing; any other MenuAction value is treated as editing
        /// and triggers the load.
        /// </summary>
        private bool isViewing { get { return MenuAction == (int)Commons.MenuAction.View; } }

        /// <summary>
        /// Stays null in view mode, because it is only assigned when not viewing.
        /// </summary>
        private IEnumerable<WellStreamCooler> datas;

        protected override async Task OnInitializedAsync()
        {
            if (!isViewing)
            {
                // The scope is disposed when the method returns, which happens only after the
                // awaited load on the next line has finished.
                using var scope = ServiceProvider.CreateScope();
                datas = await scope.ServiceProvider.GetRequiredService<Brinotro.Core.Domain.Services.IUnitGenericService<CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeadAndSeparationSystems.WellStreamCooler, Domain.CentralizedDatabaseSystemServices.ICentralizedDatabaseSystemUnitOfWork>>().Get().ToCollectionAsync();
            }
        }
    }
}
