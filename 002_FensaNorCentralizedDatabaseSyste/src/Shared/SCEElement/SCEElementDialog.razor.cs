/*
 * Backs a Radzen dialog that shows or edits one SCE element record. The selected group id is
 * copied from the record on initialization and written back onto the submitted record. The dialog
 * closes with true on submit or false on cancel.
 */
using FensaNor.CentralizedDatabaseSystem.Shared.Common;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.SCEElements;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.SCEElement
{
    public partial class SCEElementDialog : ComponentBase
    {
        /// <summary>
        /// Stays 0 when the record has no group, so submitting then sets the group id to 0.
        /// </summary>
        private long ddSelectedValue;

        [Parameter]
        public SCEElementRecord Item { get; set; }

        [Parameter]
        public IEnumerable<SCEElementGroupRecord> GroupItem { get; set; }

        [Parameter]
        public int MenuAction { get; set; }

        [Inject]
        DialogService DialogService { get; set; }

        private bool isViewing => MenuAction == (int)MenuActionIndex.View;

        protected override void OnInitialized()
        {
            if (Item.SCEGroupId.HasValue)
            {
                ddSelectedValue = Item.SCEGroupId.Value;
            }
        }

        protected Task SubmitAsync(SCEElementRecord arg)
        {
            arg.SCEGroupId = ddSelectedValue;
            DialogService.Close(true);
            return Task.CompletedTask;
        }

        void Cancel()
        {
            DialogService.Close(false);
        }
    }
}
