using Brinotro.Core.Domain.Extensions;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange;

/// <summary>
/// The approvers of one approval stage of a management-of-change record; its render tree and
/// logic are in ApproverDataGrid.razor.cs.
/// </summary>
public partial class ApproverDataGrid : ComponentBase
{
    /// <summary>
    /// The delegates named by e-mail as approvers, with name, department and position from their
    /// user records; e-mails with no active user are left out.
    /// </summary>
    private async Task<ICollection<Approver>> GetApproversAsync(ICollection<string> emails)
    {
        var emailArray = emails.ToArray();
        using var serviceScope = ServiceProvider.CreateScope();
        var users = await GetGenericService(serviceScope).Get()
            .Where(x => emailArray.Contains(x.Email))
            .ToCollectionAsync(false);

        return users.Select(x => new Approver
        {
            Email = x.Email,
            Name = x.Name,
            Department = x.Department,
            Designation = x.Position,
        }).ToList();
    }
}
