namespace NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages
{
    /// <summary>
    /// A message to one user (Notification OData service entity).
    /// </summary>
    public class PersonalMessage
    {
        public Guid Id { get; set; }

        public PersonalMessageStatus Status { get; set; }

        public DateTimeOffset? ReadDateTime { get; set; }

        public DateTimeOffset CreatedDateTime { get; set; }

        public Message Message { get; set; }
    }
}
