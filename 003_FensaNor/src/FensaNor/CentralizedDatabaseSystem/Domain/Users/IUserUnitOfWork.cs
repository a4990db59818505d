/*
 * Unit of work that exposes generic repositories for users, their activity records and roles,
 * grouped under one IUnitOfWork.
 */
using Brinotro.Core.Domain.UnitOfWorks;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    public interface IUserUnitOfWork : IUnitOfWork
    {
        IGenericRepository<User> UserRepository { get; }
        IGenericRepository<UserActivity> UserActivityRepository { get; }
        IGenericRepository<Role> RoleRepository { get; }
    }
}
