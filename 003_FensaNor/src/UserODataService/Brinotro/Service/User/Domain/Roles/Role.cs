namespace UserODataService.Brinotro.Service.User.Domain.Roles
{
    /// <summary>
    /// A named set of permissions (User OData service entity).
    /// </summary>
    public class Role
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<Permission> Permissions { get; set; } = new();
    }
}
