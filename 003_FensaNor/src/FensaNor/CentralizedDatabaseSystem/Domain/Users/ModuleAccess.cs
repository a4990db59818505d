namespace FensaNor.CentralizedDatabaseSystem.Domain.Users
{
    /// <summary>The modules whose names are permission names.</summary>
    public enum ModuleAccess
    {
        AvailabilityAndReliability,
    }
}
