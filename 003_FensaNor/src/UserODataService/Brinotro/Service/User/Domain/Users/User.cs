namespace UserODataService.Brinotro.Service.User.Domain.Users
{
    /// <summary>
    /// A person who may sign in (User OData service entity). Email ties the record to the signed-in
    /// account; RoleId names the role whose permissions the user holds.
    /// </summary>
    public class User
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Position { get; set; }

        public string Department { get; set; }

        public UserStatus Status { get; set; }

        public Guid? RoleId { get; set; }

        public string Role { get; set; }
    }
}
