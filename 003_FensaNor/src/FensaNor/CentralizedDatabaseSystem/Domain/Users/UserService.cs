/*
 * Each check first finds the active user record whose e-mail matches the principal's e-mail claim,
 * using the signed-in user when no principal is given. The permission check then loads that user's
 * role by RoleId and matches its permissions, while the department check reads the user record
 * directly. Every lookup that reaches the repository overwrites the global data source's User,
 * null included, so its value follows the most recent check.
 */
using System.Security.Claims;
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using Microsoft.AspNetCore.Components.Authorization;
using IUserServiceClient = OpenAPI.UserService.IUserServiceClient;
using Person = OpenAPI.UserService.Person;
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
        private readonly IUserServiceClient userServiceClient;
        private readonly IGlobalDataSource globalDataSource;

        public UserService(IUserUnitOfWork userUnitOfWork, AuthenticationStateProvider authenticationStateProvider, IUserServiceClient userServiceClient, IGlobalDataSource globalDataSource)
        {
            this.globalDataSource = globalDataSource;
            this.userUnitOfWork = userUnitOfWork;
            this.authenticationStateProvider = authenticationStateProvider;
            this.userServiceClient = userServiceClient;
        }

        public Task<Person> GetPersonAsync(string email) => userServiceClient.Person_GetPersonAsync(email);

        public async Task<bool> CheckIsBrinotroMemberAsync(ClaimsPrincipal user)
        {
            // A null user record, from being signed out or having no active match, makes the
            // result false.
            var found = await GetUserAsync(user ?? (await authenticationStateProvider.GetAuthenticationStateAsync()).User);
            return string.Equals(found?.Department, "Brinotro", StringComparison.OrdinalIgnoreCase);
        }

        public string GetAvatarName(string name)
        {
            // Words are split on single spaces with empty parts dropped, so "  ann   lee " still
            // gives "AL", "ann" gives "A", and null or blank gives an empty string.
            var words = (name ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return words.Length == 0 ? string.Empty
                : (words.Length == 1 ? words[0][..1] : $"{words[0][0]}{words[^1][0]}").ToUpperInvariant();
        }

        public async Task<bool> CheckHasPermissionAsync(ClaimsPrincipal user, Permission permission)
        {
            var role = await GetRoleAsync(user ?? (await authenticationStateProvider.GetAuthenticationStateAsync()).User);
            // Each access the permission asks for must be granted by a permission of the same
            // name; access it doesn't ask for is ignored. Asking for read only passes with a
            // read-only grant, but asking for write fails with it. A missing role gives null,
            // which the == true turns into false.
            return role?.Permissions.Any(granted => granted.Name == permission.Name
                && (granted.HasReadPermissoin || !permission.HasReadPermissoin)
                && (granted.HasWritePermission || !permission.HasWritePermission)) == true;
        }

        private async Task<Role> GetRoleAsync(ClaimsPrincipal principal)
        {
            var user = await GetUserAsync(principal);
            // Stored before the RoleId check, so a user without a role, or no user, still replaces
            // the global User.
            globalDataSource.User = user;
            if (user?.RoleId == null)
            {
                return null;
            }

            var roleId = user.RoleId.Value;
            // RoleId is copied into a local first, so the query compares against a plain value.
            return await userUnitOfWork.RoleRepository.Get().Where(x => x.Id == roleId).FirstOrDefaultAsync();
        }

        private async Task<User> GetUserAsync(ClaimsPrincipal principal)
        {
            // Claims are tried in order: preferred_username, then the standard e-mail claim, then
            // "email".
            var email = principal.FindFirst("preferred_username")?.Value ?? principal.FindFirst(ClaimTypes.Email)?.Value ?? principal.FindFirst("email")?.Value;
            if (principal.Identity?.IsAuthenticated != true || string.IsNullOrEmpty(email))
            {
                return null;
            }

            // Both sides are lowercased, so e-mails match whatever their case; users who aren't
            // Active are never returned.
            email = email.ToLowerInvariant();
            return globalDataSource.User = await userUnitOfWork.UserRepository.Get()
                .Where(x => x.Email.ToLower() == email && x.Status == UserStatus.Active)
                .FirstOrDefaultAsync();
        }
    }
}
