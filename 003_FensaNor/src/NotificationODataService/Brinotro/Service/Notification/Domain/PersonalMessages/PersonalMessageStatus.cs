namespace NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages
{
    /// <summary>
    /// Read state of a personal message; Unread is 0, the default.
    /// </summary>
    public enum PersonalMessageStatus
    {
        Unread,
        Read
    }
}
