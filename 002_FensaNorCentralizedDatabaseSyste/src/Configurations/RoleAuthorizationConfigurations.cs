/*
 * Maps role names to arrays of PageSection values; the whole map is nullable.
 */
using FensaNor.CentralizedDatabaseSystem.Handlers;

namespace FensaNor.CentralizedDatabaseSystem.Configurations;

public class RoleAuthorizationConfigurations
{
    public IDictionary<string, PageSection[]>? RolePageSections { get; set; }
}
