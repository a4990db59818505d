/*
 * Exposes the users, user activities and roles of the User OData service as repositories. Each one
 * comes from the base unit of work, which the constructor sets up with the client factory and the
 * name "User".
 */
using Brinotro.Core.Domain.UnitOfWorks;
using Microsoft.OData.Extensions.Client;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    /// <summary>
    /// The User OData service.
    /// </summary>
    public class UserUnitOfWork : ODataUnitOfWork, IUserUnitOfWork
    {
        public UserUnitOfWork(IODataClientFactory clientFactory)
            : base(clientFactory, "User")
        {
        }

        public IGenericRepository<User> UserRepository => Repository<User>();

        public IGenericRepository<UserActivity> UserActivityRepository => Repository<UserActivity>();

        public IGenericRepository<Role> RoleRepository => Repository<Role>();
    }
}
