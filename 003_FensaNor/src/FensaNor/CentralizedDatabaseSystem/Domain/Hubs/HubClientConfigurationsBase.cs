/*
 * Abstract base that gives each hub client configuration a Url setting.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Hubs
{
    public abstract class HubClientConfigurationsBase
    {
        public string Url
        {
            get;
            set;
        }
    }
}
