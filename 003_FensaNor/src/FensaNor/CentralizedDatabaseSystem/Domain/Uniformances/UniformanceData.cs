namespace FensaNor.CentralizedDatabaseSystem.Domain.Uniformances
{
    /// <summary>
    /// One reading of a tag in the Uniformance historian.
    /// </summary>
    public class UniformanceData
    {
        public string TagName { get; set; }
        public DateTime Timestamp { get; set; }
        public double Value { get; set; }
    }
}
