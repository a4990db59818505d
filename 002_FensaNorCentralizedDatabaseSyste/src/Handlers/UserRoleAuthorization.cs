/*
 * Defines page sections and a permission-based authorization requirement, along with the handler
 * that evaluates it. On each evaluation the handler resolves IUserService from a new scope, asks
 * it whether the current user holds the requested permission, and succeeds the requirement only on
 * a true answer.
 */
using Microsoft.AspNetCore.Authorization;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Handlers
{
    public enum PageSection
    {
        /// <summary>
        /// Undefined is the zero value, so an unset PageSection reads as Undefined.
        /// </summary>
        Undefined,
        Operation,
        WellAllocation,
        Deferment,
        Administration
    }

    public class UserRoleAuthorizePermission : IAuthorizationRequirement
    {
        public UserRoleAuthorizePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; set; }
    }

    public class UserRoleAuthorizeHandler : AuthorizationHandler<UserRoleAuthorizePermission>
    {
        private readonly IServiceProvider serviceProvider;

        public UserRoleAuthorizeHandler(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;
        }

        protected override async Task HandleRequirementAsync(
            AuthorizationHandlerContext context,
            UserRoleAuthorizePermission requirement)
        {
            using var serviceScope = serviceProvider.CreateScope();
            var userService = serviceScope.ServiceProvider.GetRequiredService<IUserService>();
            // On a false result the context is neither succeeded nor failed, so another handler
            // may still grant this requirement.
            if (await userService.CheckHasPermissionAsync(context.User, requirement.Permission))
            {
                context.Succeed(requirement);
            }
        }
    }
}
