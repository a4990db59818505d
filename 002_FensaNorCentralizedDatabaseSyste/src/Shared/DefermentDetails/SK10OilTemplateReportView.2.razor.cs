using Microsoft.AspNetCore.Components;

namespace FensaNor.CentralizedDatabaseSystem.Shared.DefermentDetails
{
    public partial class SK10OilTemplateReportView : ComponentBase
    {
    }
}
