namespace UserODataService.Brinotro.Service.User.Domain.Users
{
    /// <summary>
    /// A sign-in or sign-out of a user (User OData service entity).
    /// </summary>
    public class UserActivity
    {
        public long Id { get; set; }

        public string Email { get; set; }

        public ActivityType ActivityType { get; set; }

        public DateTimeOffset Date { get; set; }
    }
}
