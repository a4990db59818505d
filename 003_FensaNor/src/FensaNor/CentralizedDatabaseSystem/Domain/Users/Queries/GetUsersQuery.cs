using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using MediatR;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries
{
    /// <summary>
    /// One page of users whose name or e-mail contains Filter (all users when it is empty).
    /// </summary>
    public class GetUsersQuery : IRequest<Result<ICollection<User>>>
    {
        public string Filter { get; set; }

        public int Skip { get; set; }

        public int Top { get; set; }
    }
}
