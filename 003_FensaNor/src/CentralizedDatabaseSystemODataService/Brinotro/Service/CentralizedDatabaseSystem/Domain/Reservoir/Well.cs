namespace CentralizedDatabaseSystemODataService.Brinotro.Service.CentralizedDatabaseSystem.Domain.Reservoir
{
    /// <summary>
    /// A well of a reservoir, known by its name.
    /// </summary>
    [global::Microsoft.OData.Client.Key("Id")]
    public class Well : global::Microsoft.OData.Client.BaseEntityType
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
