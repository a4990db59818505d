/*
 * Holds a single setting, the email redirection link string.
 */
namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications
{
    public class EmailConfigurations
    {
        public string EmailRedirectionLink
        {
            get;
            set;
        }
    }
}
