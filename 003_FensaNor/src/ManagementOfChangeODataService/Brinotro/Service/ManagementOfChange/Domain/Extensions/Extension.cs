using System.Collections.ObjectModel;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions
{
    /// <summary>
    /// One extension of a temporary change: by how many days, its review date and approvers.
    /// </summary>
    public class Extension
    {
        public int ExtensionNo { get; set; }

        public int DurationExtended { get; set; }

        public DateTimeOffset ReviewDate { get; set; }

        /// <summary>
        /// ReviewDate in local time; kept out of the OData payload.
        /// </summary>
        [global::Microsoft.OData.Client.IgnoreClientProperty()]
        public DateTime ReviewDateUI
        {
            get => ReviewDate.LocalDateTime;
            set => ReviewDate = value.ToUniversalTime();
        }

        public Collection<ManagerApproval> ManagerApprovals { get; set; } = new();

        public Collection<ExtensionApprovalHistory> ApprovalHistories { get; set; } = new();
    }
}
