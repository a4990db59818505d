using System.Security.Claims;
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using Microsoft.AspNetCore.Components.Authorization;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    /// <summary>
    /// Answers permission questions from the user service: the user record found by the account's
    /// e-mail, and the permissions of its role. The record read is kept as the global data source's
    /// User.
    /// </summary>
    public class UserService : IUserService
    {
        private readonly IUserUnitOfWork userUnitOfWork;
        private readonly AuthenticationStateProvider authenticationStateProvider;
        private readonly IGlobalDataSource globalDataSource;

        public UserService(IUserUnitOfWork userUnitOfWork, AuthenticationStateProvider authenticationStateProvider, IGlobalDataSource globalDataSource)
        {
            this.userUnitOfWork = userUnitOfWork;
            this.authenticationStateProvider = authenticationStateProvider;
            this.globalDataSource = globalDataSource;
        }

        public async Task<bool> CheckHasPermissionAsync(ClaimsPrincipal user, Permission permission)
        {
            var role = await GetRoleAsync(user ?? (await authenticationStateProvider.GetAuthenticationStateAsync()).User);
            return role?.Permissions.Any(granted => granted.Name == permission.Name
                && (granted.HasReadPermissoin || !permission.HasReadPermissoin)
                && (granted.HasWritePermission || !permission.HasWritePermission)) == true;
        }

        private async Task<Role> GetRoleAsync(ClaimsPrincipal principal)
        {
            var email = principal.FindFirst("preferred_username")?.Value ?? principal.FindFirst(ClaimTypes.Email)?.Value ?? principal.FindFirst("email")?.Value;
            if (principal.Identity?.IsAuthenticated != true || string.IsNullOrEmpty(email))
            {
                return null;
            }

            email = email.ToLowerInvariant();
            var user = await userUnitOfWork.UserRepository.Get()
                .Where(x => x.Email.ToLower() == email && x.Status == UserStatus.Active)
                .FirstOrDefaultAsync();
            globalDataSource.User = user;
            if (user?.RoleId == null)
            {
                return null;
            }

            var roleId = user.RoleId.Value;
            return await userUnitOfWork.RoleRepository.Get().Where(x => x.Id == roleId).FirstOrDefaultAsync();
        }
    }
}
