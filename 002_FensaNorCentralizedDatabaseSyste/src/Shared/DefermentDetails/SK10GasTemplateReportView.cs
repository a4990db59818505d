/*
 * Shows the SK10 Gas yearly template reports, newest year first, through the shared report view.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class SK10GasTemplateReportView : TemplateReportView<SK10GasTemplateReport>
{
    protected override string Name => "SK10 Gas";
}
