/*
 * Holds one operation instruction record of the ManagementOfChange OData service: its key, number,
 * text, field, current step, status and creator, plus two separate Approval values for the
 * endorsement and the approval stage.
 */
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.OperationInstructions
{
    /// <summary>
    /// An operation instruction (ManagementOfChange OData service entity): endorsed, then approved.
    /// </summary>
    public class OperationInstructionRecord
    {
        public long Id { get; set; }

        public string RecordNumber { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public OperationInstructionField OperationInstructionField { get; set; }

        public OperationInstructionCurrentStep OperationInstructionCurrentStep { get; set; }

        public OperationInstructionStatus OperationInstructionStatus { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// Both Approval properties start as new objects, so a freshly built record never holds
        /// null here.
        /// </summary>
        public Approval Endorsement { get; set; } = new();

        public Approval Approval { get; set; } = new();
    }
}
