/*
 * Builds one query over the user repository for active users only, narrowed by a case-insensitive
 * match on name or e-mail, sorted by name and then paged; nothing runs until the final call.
 */
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using MediatR;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users.Handlers
{
    /// <summary>
    /// Reads the page of active users, by name, from the user service, counting every match.
    /// </summary>
    public class GetUsersQueryHandler : IRequestHandler<GetUsersQuery, Result<ICollection<User>>>
    {
        private readonly IUserUnitOfWork userUnitOfWork;

        public GetUsersQueryHandler(IUserUnitOfWork userUnitOfWork)
        {
            this.userUnitOfWork = userUnitOfWork;
        }

        public async Task<Result<ICollection<User>>> Handle(GetUsersQuery request, CancellationToken cancellationToken)
        {
            var query = userUnitOfWork.UserRepository.Get().Where(x => x.Status == UserStatus.Active);
            if (!string.IsNullOrWhiteSpace(request.Filter))
            {
                var filter = request.Filter.ToLower();
                // Both the filter and the stored values are lowered, so "ANNA" matches a name
                // holding "anna".
                query = query.Where(x => x.Name.ToLower().Contains(filter) || x.Email.ToLower().Contains(filter));
            }

            // Sorting before Skip gives each page a fixed order. A Top of zero or less sets no
            // limit: with Skip 20 and Top 0, every user from the 21st on is returned.
            query = query.OrderBy(x => x.Name).Skip(request.Skip);
            if (request.Top > 0)
            {
                query = query.Take(request.Top);
            }

            return new ResultSuccess<ICollection<User>>(await query.ToCollectionAsync(true));
        }
    }
}
