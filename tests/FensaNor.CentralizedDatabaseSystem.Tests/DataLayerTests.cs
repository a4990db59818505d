/*
 * Checks the program's data layer against the in-process gateway. One test writes users through
 * the generic unit service and reads them back filtered, sorted, paged and counted, then updates
 * one and deletes another. The other seeds a role and a user straight into the gateway's store and
 * asks the authorization service for named policies. The test expects a policy to succeed only
 * when the user's role grants that area and level. The department filter keeps users written by
 * other tests on the shared store out of every count here.
 */
using System.Security.Claims;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using Gateway;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using UserODataService.Brinotro.Service.User.Domain.Users;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

/// <summary>
/// Every class in this collection shares one GatewayFixture instance, and xUnit runs them one after
/// another, so data left in the store by one test is visible to the next.
/// </summary>
[Collection(nameof(GatewayCollection))]
public class DataLayerTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    [Fact]
    public async Task RecordsWrittenThroughTheGenericServiceReadBackFilteredOrderedAndPaged()
    {
        var users = Services.GetRequiredService<IUnitGenericService<User, IUserUnitOfWork>>();
        // The names are inserted out of order so that only the sort, not the insert order, can
        // decide which row the page returns.
        foreach (var name in new[] { "Data Layer C", "Data Layer A", "Data Layer B" })
        {
            await users.InsertAsync(new User { Name = name, Email = $"{name.Replace(' ', '.')}@example.com", Department = "DataLayer" });
        }

        // Sorted descending the rows are C, B, A; a page of one row after one skipped row
        // therefore holds B. The true flag is what makes the result a CountedCollection in the
        // cast below.
        var page = await users.Get().Where(x => x.Department == "DataLayer").AppendQuery(null, 1, 1, "Name desc").ToCollectionAsync(true);
        var second = Assert.Single(page);
        Assert.Equal("Data Layer B", second.Name);
        // TotalCount is the size of the whole filtered set, 3, not the size of the page, 1.
        Assert.Equal(3, ((Brinotro.Core.Domain.Results.CountedCollection<User>)page).TotalCount);

        second.Position = "Engineer";
        await users.UpdateAsync(second, second.Id);
        var first = users.Get().Where(x => x.Department == "DataLayer").OrderBy(x => x.Name);
        // Ascending by name the first row is "Data Layer A", so A is the one removed and B and C
        // remain.
        await users.DeleteAsync((await first.FirstOrDefaultAsync())!);

        var left = await users.Get().Where(x => x.Department == "DataLayer").OrderBy(x => x.Name).ToCollectionAsync();
        Assert.Equal(["Data Layer B", "Data Layer C"], left.Select(x => x.Name));
        // B now sorts first, and its Position shows that the earlier update was stored.
        Assert.Equal("Engineer", left.First().Position);
    }

    [Fact]
    public async Task PolicyIsGrantedOnlyWhenTheUsersRoleHoldsThePermission()
    {
        var store = Gateway.Store;
        // The role holds a single permission, read on "Operation", with no read-write flag.
        var role = new Role { Name = "Reader", Permissions = [new Permission { Name = "Operation", HasReadPermissoin = true }] };
        store.Add("User", role);
        store.Add("User", new User { Name = "Reader", Email = "reader@example.com", Status = UserStatus.Active, RoleId = role.Id });
        // The claim's username is capitalised differently from the stored email, so the policy
        // check is expected to find the user regardless of case.
        var reader = new ClaimsPrincipal(new ClaimsIdentity([new Claim("preferred_username", "Reader@example.com")], "StandIn"));
        var authorization = Services.GetRequiredService<Microsoft.AspNetCore.Authorization.IAuthorizationService>();

        // Policy names take the form area and level: read on "Operation" is granted, read-write is
        // refused because only the read flag is set, and another area is refused outright.
        Assert.True((await authorization.AuthorizeAsync(reader, null, "Operation.Read")).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(reader, null, "Operation.ReadWrite")).Succeeded);
        Assert.False((await authorization.AuthorizeAsync(reader, null, "Deferment.Read")).Succeeded);
        // An identity with no authentication type is not authenticated, so even a policy the
        // seeded role would grant fails.
        Assert.False((await authorization.AuthorizeAsync(new ClaimsPrincipal(new ClaimsIdentity()), null, "Operation.Read")).Succeeded);
    }
}
