using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Results;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using MediatR;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Users.Handlers
{
    public class GetUsersQueryHandler : IRequestHandler<GetUsersQuery, Result<ICollection<User>>>
    {
        private readonly IGenericService<User> userService;

        public GetUsersQueryHandler(IUnitGenericService<User, IUserUnitOfWork> userService)
        {
            this.userService = userService;
        }

        public async Task<Result<ICollection<User>>> Handle(GetUsersQuery request, CancellationToken cancellationToken)
        {
            var query = userService.Get();
            if (!string.IsNullOrEmpty(request.Filter))
            {
                var filter = request.Filter.ToUpper();
                query = query.Where(x => x.Name.ToUpper().Contains(filter) || x.Email.ToUpper().Contains(filter));
            }

            var users = await query.OrderBy(x => x.Name).Skip(request.Skip).Take(request.Top).ToCollectionAsync(false, cancellationToken);
            return new ResultSuccess<ICollection<User>>(users);
        }
    }
}
