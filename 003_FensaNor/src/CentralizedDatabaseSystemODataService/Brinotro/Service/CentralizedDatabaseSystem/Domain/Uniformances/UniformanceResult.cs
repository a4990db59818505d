namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Uniformances
{
    /// <summary>
    /// The historian's value for one property of a daily record, and whether the stored value
    /// agrees with it.
    /// </summary>
    public class UniformanceResult
    {
        public string PropertyName { get; set; }

        public decimal? UniformanceValue { get; set; }

        public UniformanceValidationResult ValidationResult { get; set; }

        public System.DateTimeOffset LastQueryDateTime { get; set; }

        public string PITagNameUsed { get; set; }
    }

    public enum UniformanceValidationResult
    {
        Valid = 0,
        Invalid = 1,
    }
}
