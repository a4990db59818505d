/*
 * Loads one management-of-change record by its route Id and renders a spinner, the record's form
 * template, or a 404 result. OnInitializedAsync opens a short-lived DI scope and resolves the
 * generic service. It filters by Id and keeps the first match or null. It clears IsLoading in a
 * finally block. BuildRenderTree then checks IsLoading before Item, so the three outputs never
 * appear together.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange;
using Brinotro.Core.Domain.Extensions;
using AntDesign;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Services;
using System;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    /// <summary>
    /// The page needs the "Operation.Read" policy, and the route only matches when the Id segment
    /// parses as a long.
    /// </summary>
    [Authorize(Policy = "Operation.Read")]
    [Route("/operation/managementofchange/{Id:long}")]
    public class ManagementOfChangeDetail : ComponentBase
    {
        [Parameter]
        public long Id { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Stays null both before loading and when no record has the Id; once IsLoading is false,
        /// null selects the 404 branch.
        /// </summary>
        private ManagementOfChangeRecord Item { get; set; }
        /// <summary>
        /// Starts true because the first render happens before the awaited query finishes, so that
        /// render shows the spinner.
        /// </summary>
        private bool IsLoading { get; set; } = true;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The scope and its services are disposed when the try block ends, after the query
                // has been awaited, so they live only for this lookup.
                using var scope = ServiceProvider.CreateScope();
                var services = scope.ServiceProvider
                    .GetRequiredService<IUnitGenericService<ManagementOfChangeRecord, IManagementOfChangeUnitOfWork>>();

                // Ambil data record berdasarkan Id
                Item = (await services.Get()
                    .Where(x => x.Id == Id)
                    .ToCollectionAsync()).FirstOrDefault();
            }
            finally
            {
                // In finally so the spinner is dropped even when the lookup throws.
                IsLoading = false;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Management Of Change Detail")));
            builder.CloseComponent();

            // Returning early keeps the 404 from showing while Item is still null during loading.
            if (IsLoading)
            {
                builder.OpenComponent<Spin>(3);
                builder.CloseComponent();
                return;
            }

            if (Item != null)
            {
                builder.OpenComponent<MOCFormTemplate>(4);
                builder.AddAttribute(5, "Item", Item);
                builder.AddAttribute(6, "IsPage", true);
                builder.CloseComponent();
                return;
            }

            // Reached only after loading finished and the query matched no record.
            builder.OpenComponent<AntDesign.Result>(7);
            builder.AddAttribute(8, "Status", "404");
            builder.AddAttribute(9, "Title", "404");
            builder.AddAttribute(10, "SubTitle", "Sorry, the record you visited does not exist.");
            builder.CloseComponent();
        }
    }
}
