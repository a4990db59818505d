using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace OpenAPI.UserService
{
#pragma warning disable // Disable all warnings

    /// <summary>
    /// Version: 1.0
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("NSwag", "13.14.8.0 (NJsonSchema v10.5.2.0 (Newtonsoft.Json v13.0.1.0))")]
    public partial interface IUserServiceClient
    {
        /// <summary>
        /// Get entities from Delegation
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> Delegation_GetDelegationsAsync(string email = null, string department = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from Department
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<Department>> Department_GetDepartmentsAsync(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from Manager
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<string>> Manager_GetManagersAsync(string department = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Invoke action GetPerson
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<Person> Person_GetPersonAsync(string email = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from UserActivity
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserActivity>> UserActivity_GetAllAsync(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add new entity to UserActivity
        /// </summary>
        /// <returns>Created</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_PostAsync(UserActivity userActivity, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from UserActivity
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task UserActivity_DeleteAsync(long? key = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_PutAsync(UserActivity update, long? key = null, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_PatchAsync(DeltaOfUserActivity userActivity, long? key = null, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from UserActivity
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserActivity>> UserActivity_GetAll2Async(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add new entity to UserActivity
        /// </summary>
        /// <returns>Created</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_Post2Async(UserActivity userActivity, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from UserActivity
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<UserActivity>> UserActivity_GetAll3Async(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from UserActivity by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUserActivity> UserActivity_GetAsync(long? key = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from UserActivity by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUserActivity> UserActivity_Get2Async(long key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from UserActivity
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task UserActivity_Delete2Async(long key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_Put2Async(long key, UserActivity update, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_Patch2Async(long key, DeltaOfUserActivity userActivity, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from UserActivity by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUserActivity> UserActivity_Get3Async(long key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from UserActivity
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task UserActivity_Delete3Async(long key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_Put3Async(long key, UserActivity update, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in UserActivity
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<UserActivity> UserActivity_Patch3Async(long key, DeltaOfUserActivity userActivity, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from User
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<User>> User_GetAllAsync(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add new entity to User
        /// </summary>
        /// <returns>Created</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_PostAsync(User user, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from User
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task User_DeleteAsync(System.Guid? key = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_PutAsync(User update, System.Guid? key = null, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_PatchAsync(DeltaOfUser user, System.Guid? key = null, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from User
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<User>> User_GetAll2Async(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Add new entity to User
        /// </summary>
        /// <returns>Created</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_Post2Async(User user, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entities from User
        /// </summary>
        /// <returns>Retrieved entities</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<User>> User_GetAll3Async(System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from User by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUser> User_GetAsync(System.Guid? key = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from User by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUser> User_Get2Async(System.Guid key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from User
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task User_Delete2Async(System.Guid key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_Put2Async(System.Guid key, User update, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_Patch2Async(System.Guid key, DeltaOfUser user, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Get entity from User by key
        /// </summary>
        /// <returns>Retrieved entity</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<SingleResultOfUser> User_Get3Async(System.Guid key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Delete entity from User
        /// </summary>
        /// <returns>Deleted</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task User_Delete3Async(System.Guid key, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_Put3Async(System.Guid key, User update, string prefer = null, System.Threading.CancellationToken cancellationToken = default);

        /// <summary>
        /// Update entity in User
        /// </summary>
        /// <returns>Updated</returns>
        /// <exception cref="UserServiceException">A server side error occurred.</exception>
        System.Threading.Tasks.Task<User> User_Patch3Async(System.Guid key, DeltaOfUser user, string prefer = null, System.Threading.CancellationToken cancellationToken = default);
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v13.0.1.0)")]
    public enum DeltaItemKind
    {
        [System.Runtime.Serialization.EnumMember(Value = "Resource")]
        Resource = 0,
        [System.Runtime.Serialization.EnumMember(Value = "DeletedResource")]
        DeletedResource = 1,
        [System.Runtime.Serialization.EnumMember(Value = "DeltaDeletedLink")]
        DeltaDeletedLink = 2,
        [System.Runtime.Serialization.EnumMember(Value = "DeltaLink")]
        DeltaLink = 3,
        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown = 4,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v13.0.1.0)")]
    public enum ActivityType
    {
        [System.Runtime.Serialization.EnumMember(Value = "Login")]
        Login = 0,
        [System.Runtime.Serialization.EnumMember(Value = "Logout")]
        Logout = 1,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v13.0.1.0)")]
    public enum UserStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = "Active")]
        Active = 0,
        [System.Runtime.Serialization.EnumMember(Value = "Suspended")]
        Suspended = 1,
        [System.Runtime.Serialization.EnumMember(Value = "SoftDelete")]
        SoftDelete = 2,
    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "10.5.2.0 (Newtonsoft.Json v13.0.1.0)")]
    public enum BrinotroErrorCode
    {
        [System.Runtime.Serialization.EnumMember(Value = "NotFound")]
        NotFound = 0,
        [System.Runtime.Serialization.EnumMember(Value = "InvalidToken")]
        InvalidToken = 1,
        [System.Runtime.Serialization.EnumMember(Value = "InvalidCurrencyCode")]
        InvalidCurrencyCode = 2,
        [System.Runtime.Serialization.EnumMember(Value = "InvalidId")]
        InvalidId = 3,
        [System.Runtime.Serialization.EnumMember(Value = "InvalidAmount")]
        InvalidAmount = 4,
        [System.Runtime.Serialization.EnumMember(Value = "InvalidDate")]
        InvalidDate = 5,
        [System.Runtime.Serialization.EnumMember(Value = "DuplicatePrimaryKey")]
        DuplicatePrimaryKey = 6,
        [System.Runtime.Serialization.EnumMember(Value = "UniqueKeyViolation")]
        UniqueKeyViolation = 7,
        [System.Runtime.Serialization.EnumMember(Value = "Unknown")]
        Unknown = 8,
    }

#pragma warning restore  // Enable all warnings
}
