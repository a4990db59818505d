namespace FensaNor.CentralizedDatabaseSystem.Shared.SandDisposalDesander;

using FensaNor.CentralizedDatabaseSystem.Shared.Commons;

/// <summary>
/// Filter card for the sand disposal list, searched by desander name.
/// </summary>
public class SandDisposalDesanderFilterPanel : DailyFilterPanel<global::CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.SandDisposalDesanders.SandDisposalDesander>
{
    protected override string Placeholder => "Search Desanders";

    protected override string TextProperty => "Name";
}
