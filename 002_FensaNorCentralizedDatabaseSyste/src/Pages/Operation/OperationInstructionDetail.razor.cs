/*
 * Loads one operation-instruction record by its route Id and renders a spinner, the record's form
 * template, or a 404 result. OnInitializedAsync resolves the generic service for this record type
 * from a fresh DI scope. It uses the same unit-of-work type as the management-of-change page,
 * filters by Id and keeps the first match or null. IsLoading is cleared in finally, and
 * BuildRenderTree checks it before Item.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using Brinotro.Core.Domain.Extensions;
using AntDesign;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using System.Linq;
using System.Threading.Tasks;
using Brinotro.Core.Domain.Services;
using System;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions;
using FensaNor.CentralizedDatabaseSystem.Shared.OperationInstruction;

namespace FensaNor.CentralizedDatabaseSystem.Pages.Operation
{
    /// <summary>
    /// The page needs the "Operation.Read" policy, and the route only matches when the Id segment
    /// parses as a long.
    /// </summary>
    [Authorize(Policy = "Operation.Read")]
    [Route("/operation/operationinstruction/{Id:long}")]
    public class OperationInstructionDetail : ComponentBase
    {
        [Parameter]
        public long Id { get; set; }

        [Inject]
        private IServiceProvider ServiceProvider { get; set; }

        /// <summary>
        /// Null before loading and when no record matches; after loading, null selects the 404
        /// branch.
        /// </summary>
        private OperationInstructionRecord Item { get; set; }
        /// <summary>
        /// True at first so the render that runs before the awaited query completes shows the
        /// spinner.
        /// </summary>
        private bool IsLoading { get; set; } = true;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Disposed at the end of the try block, after the awaited query, so the resolved
                // service is used only for this single lookup.
                using var scope = ServiceProvider.CreateScope();
                var services = scope.ServiceProvider
                    .GetRequiredService<IUnitGenericService<OperationInstructionRecord, IManagementOfChangeUnitOfWork>>();

                // Ambil data record berdasarkan Id
                Item = (await services.Get()
                    .Where(x => x.Id == Id)
                    .ToCollectionAsync()).FirstOrDefault();
            }
            finally
            {
                // Cleared in finally so a failing lookup does not leave the spinner on screen.
                IsLoading = false;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Operation Instruction Detail")));
            builder.CloseComponent();

            // The early return prevents the 404 result from showing while Item is still null
            // during loading.
            if (IsLoading)
            {
                builder.OpenComponent<Spin>(3);
                builder.CloseComponent();
                return;
            }

            if (Item != null)
            {
                builder.OpenComponent<OperationInstructionFormTemplate>(4);
                builder.AddAttribute(5, "Item", Item);
                builder.AddAttribute(6, "IsPage", true);
                builder.CloseComponent();
                return;
            }

            // Only reached once loading has finished with no matching record.
            builder.OpenComponent<AntDesign.Result>(7);
            builder.AddAttribute(8, "Status", "404");
            builder.AddAttribute(9, "Title", "404");
            builder.AddAttribute(10, "SubTitle", "Sorry, the record you visited does not exist.");
            builder.CloseComponent();
        }
    }
}
