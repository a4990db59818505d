/*
 * Shows the Helang Gas yearly template reports, newest year first, through the shared report view.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class HelangGasTemplateReportView : TemplateReportView<HelangGasTemplateReport>
{
    protected override string Name => "Helang Gas";
}
