namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Configurations
{
    /// <summary>
    /// A configuration of the program, kept by the backend (CentralizedDatabaseSystem OData service entity).
    /// </summary>
    public class Configuration
    {
        public long Id { get; set; }

        public ConfigurationType ConfigurationType { get; set; }

        public Settings Settings { get; set; }
    }

    public enum ConfigurationType
    {
        Global = 0,
    }

    /// <summary>
    /// The settings a configuration holds.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Hours subtracted from the current time; combined daily reports dated after that are not
        /// listed yet.
        /// </summary>
        public int? CombinedDailyReportCutoffTime { get; set; }
    }
}
