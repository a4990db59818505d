using System.Security.Claims;
using OpenAPI.UserService;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    public interface IUserService
    {
        /// <summary>
        /// Whether the user (the signed-in one when null) is an active user whose role grants the
        /// permission's name with each access the permission asks for.
        /// </summary>
        Task<bool> CheckHasPermissionAsync(ClaimsPrincipal user = null, Permission permission = null);

        /// <summary>The user service's person record for an e-mail address.</summary>
        Task<Person> GetPersonAsync(string email);

        /// <summary>Whether the user (the signed-in one when null) is an active user of the Brinotro department.</summary>
        Task<bool> CheckIsBrinotroMemberAsync(ClaimsPrincipal user);

        /// <summary>The initials shown in a name's avatar: the first letter of its first and last words.</summary>
        string GetAvatarName(string name);
    }
}
