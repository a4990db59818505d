/*
 * An approval history entry for an extension that also carries its number, days extended and
 * review date.
 */
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions
{
    public class ExtensionApprovalHistory : ApprovalHistory
    {
        public DateTimeOffset ReviewDate { get; set; }

        public int ExtensionNo { get; set; }

        public int DurationExtended { get; set; }
    }
}
