using System.Collections.ObjectModel;

namespace NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages
{
    /// <summary>
    /// An in-app message to the users named (Notification OData service entity).
    /// </summary>
    public class Message
    {
        public Guid Id { get; set; }

        public string Subject { get; set; }

        public string Content { get; set; }

        public Collection<string> Users { get; set; } = new();
    }
}
