namespace UserODataService.Brinotro.Service.User.Domain.Roles
{
    /// <summary>
    /// Read and write access to one feature (a FeaturePermission name) within a role. As a
    /// requirement, a flag left false is not asked for.
    /// </summary>
    public class Permission
    {
        public string Name { get; set; }

        public bool HasReadPermissoin { get; set; }

        public bool HasWritePermission { get; set; }
    }
}
