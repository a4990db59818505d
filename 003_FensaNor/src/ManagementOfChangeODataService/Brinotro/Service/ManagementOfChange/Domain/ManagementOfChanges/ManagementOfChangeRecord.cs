/*
 * Holds one management of change record: its numbering, title, field, current step and status. It
 * also holds the nested stages of the record: identification, risk evaluation, endorsement,
 * authorisation and approval, extensions and close-out. Every nested object and collection starts
 * non-null, so a new record can be filled in without null checks.
 */
using System.Collections.ObjectModel;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.CloseOuts;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Extensions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Identifications;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// A management of change record (ManagementOfChange OData service entity).
    /// </summary>
    public class ManagementOfChangeRecord
    {
        public long Id { get; set; }

        public string RecordNumber { get; set; }

        public bool HasManualRecordNumber { get; set; }

        public string ManualRecordNumber { get; set; }

        public string TitleOfChange { get; set; }

        public ManagementOfChangeField ManagementOfChangeField { get; set; }

        public ManagementOfChangeCurrentStep ManagementOfChangeCurrentStep { get; set; }

        public ManagementOfChangeStatus ManagementOfChangeStatus { get; set; }

        public string CreatedBy { get; set; }

        public Identification Identification { get; set; } = new();

        public RiskEvaluation RiskEvaluation { get; set; } = new();

        /// <summary>
        /// Endorsement and AuthorisationAndApproval share the Approval type. Each is its own
        /// instance with its own approvers and history.
        /// </summary>
        public Approval Endorsement { get; set; } = new();

        public Approval AuthorisationAndApproval { get; set; } = new();

        public Collection<Extension> Extensions { get; set; } = new();

        public CloseOut CloseOut { get; set; } = new();
    }
}
