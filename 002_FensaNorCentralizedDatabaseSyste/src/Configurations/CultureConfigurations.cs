/*
 * Holds the default culture name, en-MY unless configuration supplies another.
 */
namespace FensaNor.CentralizedDatabaseSystem.Configurations;

public class CultureConfigurations
{
    public string DefaultCulture { get; set; } = "en-MY";
}
