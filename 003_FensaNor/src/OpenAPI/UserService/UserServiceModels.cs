namespace OpenAPI.UserService
{
    /// <summary>
    /// A person as the user service describes them by e-mail.
    /// </summary>
    public class Person
    {
        public string FullName { get; set; }

        public string Email { get; set; }

        public string Department { get; set; }
    }

    // The types below only appear in signatures of IUserServiceClient that nobody calls.

    public class User
    {
    }

    public class UserActivity
    {
    }

    public class Department
    {
    }

    public class DeltaOfUser
    {
    }

    public class DeltaOfUserActivity
    {
    }

    public class SingleResultOfUser
    {
    }

    public class SingleResultOfUserActivity
    {
    }
}
