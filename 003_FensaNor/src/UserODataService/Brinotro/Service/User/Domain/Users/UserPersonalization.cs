namespace UserODataService.Brinotro.Service.User.Domain.Users
{
    /// <summary>
    /// How a user's avatar is shown (User OData service complex value).
    /// </summary>
    public class UserPersonalization
    {
        public string AvatarColor { get; set; }

        public int? AvatarId { get; set; }
    }
}
