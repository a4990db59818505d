/*
 * Keeps likelihood, consequence and risk level twice, under the InheritRisk and ResidualRisk
 * prefixes, along with the recommendation text. Attachments starts as an empty collection, so
 * files can be added to a new evaluation directly.
 */
using System.Collections.ObjectModel;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.Attachments;

namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// The inherent and residual risk of a record, with its attachments and recommendation.
    /// </summary>
    public class RiskEvaluation
    {
        public LikelihoodLevels InheritRiskLikelihood { get; set; }

        public ConsequenceLevels InheritRiskConsequence { get; set; }

        public RiskLevels InheritRiskRiskLevel { get; set; }

        public LikelihoodLevels ResidualRiskLikelihood { get; set; }

        public ConsequenceLevels ResidualRiskConsequence { get; set; }

        public RiskLevels ResidualRiskRiskLevel { get; set; }

        public string RecommendationAndCountermeasure { get; set; }

        public Collection<Attachment> Attachments { get; set; } = new();
    }
}
