namespace UserNotificationService.Brinotro.Service.Notification.Domain.Notifications.Template
{
    /// <summary>
    /// A record's status in the notification service; compared with UserStatus as integers, where
    /// Deleted stands at SoftDelete's value.
    /// </summary>
    public enum Status
    {
        Deleted = 2,
    }
}
