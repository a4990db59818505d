namespace UserODataService.Brinotro.Service.User.Domain.Users
{
    /// <summary>
    /// User account states, from Active at 0 through Deleted at 4.
    /// </summary>
    public enum UserStatus
    {
        Active,
        Suspended,
        SoftDelete,
        BANNED,
        Deleted,
    }
}
