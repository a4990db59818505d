/*
 * Shows the Beryl Gas yearly template reports, newest year first, through the shared report view.
 */
using CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Deferments;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails;

public class BerylGasTemplateReportView : TemplateReportView<BerylGasTemplateReport>
{
    protected override string Name => "Beryl Gas";
}
