/*
 * Holds disabled feature names in a case-sensitive set, empty by default.
 */
namespace FensaNor.CentralizedDatabaseSystem.Configurations;

public class FeatureConfigurations
{
    public HashSet<string> DisabledFeatures { get; set; } = new HashSet<string>();
}
