/*
 * Dialog component that receives a daily HIP well head parameter item, a menu action and custom
 * columns from its parent. Unless the action is View, initialization loads all HIPWellHead records
 * into a private field; in View mode that field stays unset.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellHeads;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Shared.Commons;
using ViewODataService.Brinotro.Service.View.Domain.Templates;
using FensaNor.CentralizedDatabaseSystem.Models;

namespace FensaNor.CentralizedDatabaseSystem.Shared.WellHead
{
    public partial class HIPWellHeadParameterDialog : ComponentBase, IDailyDialog<DailyHIPWellHeadParameter>
    {
        [Inject]
        private IServiceProvider ServiceProvider { get; set; } = default!;

        [Parameter]
        public DailyHIPWellHeadParameter Item { get; set; } = default!;

        [Parameter]
        public int MenuAction { get; set; } = default!;

        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        /// <summary>
        /// Null in View mode, since only the non-viewing branch assigns it.
        /// </summary>
        private IEnumerable<HIPWellHead> datas = default!;

        [Parameter]
        public IEnumerable<CustomColumn> CustomColumns { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            if (!isViewing)
            {
                // The scope is disposed when the method returns, so the resolved service lives
                // only for this one query.
                using var scope = ServiceProvider.CreateScope();
                var service = scope.ServiceProvider.GetRequiredService<IUnitGenericService<HIPWellHead, ICentralizedDatabaseSystemUnitOfWork>>();
                // The query is awaited into a collection before the scope ends, so disposal does
                // not cut it off.
                datas = await ((IGenericService<HIPWellHead>)service).Get().ToCollectionAsync();
            }
        }
    }
}
