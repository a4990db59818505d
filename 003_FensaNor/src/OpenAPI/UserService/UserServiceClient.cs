/*
 * Implements IUserServiceClient over one HttpClient, and only the person and delegation look-ups
 * do real work. Each look-up builds a relative query string, passes every argument through Escape,
 * sends a GET, and lets GetFromJsonAsync deserialize the body. Because Escape is used, a null
 * argument still sends its parameter, just empty. Person_GetPersonAsync hands back the HttpClient
 * task directly. Delegation_GetDelegationsAsync has to await, because a Task<List<string>> cannot
 * be returned as a Task<ICollection<string>>; the awaited list is then returned as the interface.
 * A JSON body of null gives null from either look-up, not an empty result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;

namespace OpenAPI.UserService
{
    /// <summary>
    /// The user service's REST calls, relative to the typed HttpClient's BaseAddress. Only the
    /// person and delegation look-ups are made by the program; the other members throw
    /// NotSupportedException. A non-success status throws HttpRequestException.
    /// </summary>
    public class UserServiceClient : IUserServiceClient
    {
        /// <summary>
        /// Both look-ups share this client, and their relative paths resolve against its
        /// BaseAddress, so a client without one fails on its first request. The class never
        /// disposes it.
        /// </summary>
        private readonly HttpClient httpClient;

        /// <summary>
        /// There is no null check here: a null client is stored as given and only fails once a
        /// look-up is called.
        /// </summary>
        public UserServiceClient(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        /// <summary>
        /// GET api/Person?email=
        /// </summary>
        public Task<Person> Person_GetPersonAsync(string email = null, CancellationToken cancellationToken = default) =>
            httpClient.GetFromJsonAsync<Person>($"api/Person?email={Escape(email)}", cancellationToken);

        /// <summary>
        /// GET api/Delegation?email=&amp;department=: the e-mails of the people who may act for the
        /// person.
        /// </summary>
        public async Task<ICollection<string>> Delegation_GetDelegationsAsync(string email = null, string department = null, CancellationToken cancellationToken = default) =>
            await httpClient.GetFromJsonAsync<List<string>>($"api/Delegation?email={Escape(email)}&department={Escape(department)}", cancellationToken);

        /// <summary>
        /// Each of these is a plain expression body that throws, not an async method. The exception
        /// is therefore raised by the call itself, before any Task exists. Code that keeps the task
        /// to await later fails at the call, not at the await.
        /// </summary>
        public Task<ICollection<Department>> Department_GetDepartmentsAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<string>> Manager_GetManagersAsync(string department = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<UserActivity>> UserActivity_GetAllAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        /// <summary>
        /// Nothing is sent by these members, so the entity, key, prefer value and cancellation
        /// token passed to them are never read.
        /// </summary>
        public Task<UserActivity> UserActivity_PostAsync(UserActivity userActivity, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task UserActivity_DeleteAsync(long? key = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_PutAsync(UserActivity update, long? key = null, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_PatchAsync(DeltaOfUserActivity userActivity, long? key = null, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<UserActivity>> UserActivity_GetAll2Async(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_Post2Async(UserActivity userActivity, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<UserActivity>> UserActivity_GetAll3Async(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUserActivity> UserActivity_GetAsync(long? key = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUserActivity> UserActivity_Get2Async(long key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task UserActivity_Delete2Async(long key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_Put2Async(long key, UserActivity update, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_Patch2Async(long key, DeltaOfUserActivity userActivity, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUserActivity> UserActivity_Get3Async(long key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task UserActivity_Delete3Async(long key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_Put3Async(long key, UserActivity update, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<UserActivity> UserActivity_Patch3Async(long key, DeltaOfUserActivity userActivity, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        /// <summary>
        /// The User members repeat the UserActivity pattern above, with Guid keys in place of long
        /// ones, and none of them reaches the service.
        /// </summary>
        public Task<ICollection<User>> User_GetAllAsync(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_PostAsync(User user, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task User_DeleteAsync(Guid? key = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_PutAsync(User update, Guid? key = null, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_PatchAsync(DeltaOfUser user, Guid? key = null, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<User>> User_GetAll2Async(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_Post2Async(User user, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<ICollection<User>> User_GetAll3Async(CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUser> User_GetAsync(Guid? key = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUser> User_Get2Async(Guid key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task User_Delete2Async(Guid key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_Put2Async(Guid key, User update, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_Patch2Async(Guid key, DeltaOfUser user, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<SingleResultOfUser> User_Get3Async(Guid key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task User_Delete3Async(Guid key, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_Put3Async(Guid key, User update, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();
        public Task<User> User_Patch3Async(Guid key, DeltaOfUser user, string prefer = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        private static string Escape(string value) => Uri.EscapeDataString(value ?? string.Empty);
    }
}
