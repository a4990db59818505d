/*
 * Binds Azure AD settings: requested scopes and authorized URLs, both nullable.
 */
namespace FensaNor.CentralizedDatabaseSystem.Configurations;

public class AzureAdConfigurations
{
    public string[]? Scopes { get; set; }
    public string[]? AuthorizedUrls { get; set; }
}
