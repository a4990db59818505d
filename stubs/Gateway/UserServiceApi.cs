// Stand-in for the user service's REST API: answers the person and delegation look-ups from the User OData store, at /userservice/api.
using UserODataService.Brinotro.Service.User.Domain.Users;
using Person = OpenAPI.UserService.Person;

namespace Gateway;

public static class UserServiceApiEndpoints
{
    /// <summary>Maps the calls UserServiceClient makes. A colleague in the same department, active in the
    /// store, may act for a person (the delegation rule).</summary>
    public static void MapUserServiceApi(this WebApplication app)
    {
        var group = app.MapGroup("/userservice/api").RequireAuthorization();
        group.MapGet("Person", (string email, ODataStore store) =>
            store.All<User>("User").FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)) is { } user
                ? Results.Ok(new Person { FullName = user.Name, Email = user.Email, Department = user.Department })
                : Results.NotFound());
        group.MapGet("Delegation", (string email, string department, ODataStore store) =>
            store.All<User>("User")
                .Where(u => u.Status == UserStatus.Active && u.Department == department
                    && !string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase))
                .Select(u => u.Email)
                .ToList());
    }
}
