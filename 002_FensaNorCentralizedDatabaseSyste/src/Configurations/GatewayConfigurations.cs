/*
 * Holds the gateway base URL that FixedUrlHandler applies to outgoing requests.
 */
namespace FensaNor.CentralizedDatabaseSystem.Configurations;

public class GatewayConfigurations
{
    public string? Url { get; set; }
}
