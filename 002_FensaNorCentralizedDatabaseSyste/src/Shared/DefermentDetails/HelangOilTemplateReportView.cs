/*
 * Shows the Helang Oil yearly template reports, newest year first, through the shared report view.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class HelangOilTemplateReportView : TemplateReportView<HelangOilTemplateReport>
{
    protected override string Name => "Helang Oil";
}
