namespace UserODataService.Brinotro.Service.User.Domain.Users
{
    /// <summary>
    /// Kind of user activity recorded: Login at 0, Logout at 1.
    /// </summary>
    public enum ActivityType
    {
        Login,
        Logout
    }
}
