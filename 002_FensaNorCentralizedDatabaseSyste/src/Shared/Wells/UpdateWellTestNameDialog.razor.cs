/*
 * Dialog for a single well test item. MenuAction decides whether it is in view mode, and
 * submitting or cancelling closes the Radzen dialog with true or false so the opener can tell
 * which happened.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.WellTestValidation;
using FensaNor.CentralizedDatabaseSystem.Domain.ConnectedServices.CentralizedDatabaseSystemODataService;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Radzen;
using Radzen.Blazor;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Wells
{
    public partial class UpdateWellTestNameDialog : ComponentBase
    {
        [Inject]
        private DialogService DialogService { get; set; }

        [Parameter]
        public IWellTest Item { get; set; }

        [Parameter]
        public int MenuAction { get; set; }

        /// <summary>
        /// True only when MenuAction equals the View value of the shared menu action enum.
        /// </summary>
        private bool isViewing => MenuAction == (int)Commons.MenuAction.View;

        /// <summary>
        /// The argument is not read; submitting only closes the dialog with a true result.
        /// </summary>
        protected Task SubmitAsync(IWellTest arg)
        {
            this.DialogService.Close(true);
            return Task.CompletedTask;
        }

        private void Cancel()
        {
            this.DialogService.Close(false);
        }
    }
}
