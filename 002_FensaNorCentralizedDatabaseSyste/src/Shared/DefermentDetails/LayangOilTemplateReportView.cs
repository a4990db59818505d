/*
 * Shows the Layang Oil yearly template reports, newest year first, through the shared report view.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class LayangOilTemplateReportView : TemplateReportView<LayangOilTemplateReport>
{
    protected override string Name => "Layang Oil";
}
