using System.Security.Claims;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    public interface IUserService
    {
        /// <summary>
        /// Whether the user (the signed-in one when null) is an active user whose role grants the
        /// permission's name with each access the permission asks for.
        /// </summary>
        Task<bool> CheckHasPermissionAsync(ClaimsPrincipal user, Permission permission);
    }
}
