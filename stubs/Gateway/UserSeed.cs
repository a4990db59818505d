// Stand-in for the backend gateway: puts the one stand-in user and its role, both named in the
// settings ("SignIn" and "SignIn:Role"), into the user service store when the gateway starts.
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace Gateway;

public static class UserSeed
{
    public static void SeedUser(this WebApplication app)
    {
        var signIn = app.Configuration.GetSection("SignIn");
        var role = signIn.GetSection("Role").Get<Role>() ?? new Role();
        var store = app.Services.GetRequiredService<ODataStore>();
        store.Add("User", role);
        store.Add("User", new User
        {
            Id = Guid.Parse(signIn["ObjectId"]),
            Name = signIn["Name"],
            Email = signIn["Email"],
            Position = signIn["Position"],
            Department = signIn["Department"],
            Status = UserStatus.Active,
            RoleId = role.Id,
        });
    }
}
