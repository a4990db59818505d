/*
 * Sends e-mail through the notification API with the injected HttpClient. One call posts a JSON
 * body; the other posts a multipart form with an optional file, and each awaits the response and
 * checks its status. Every overload without a token forwards CancellationToken.None, so those
 * calls can end early only through the client's own timeout. All the Message, PersonalMessage and
 * Debug members throw NotSupportedException as soon as they are called.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading;

namespace FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;

/// <summary>
/// The notification API's e-mail calls, relative to the typed HttpClient's BaseAddress; a
/// non-success status throws HttpRequestException. The message calls are not made by this program.
/// </summary>
public class NotificationAPIClient : INotificationAPIClient
{
    /// <summary>
    /// This class never sets the client's BaseAddress, timeout or headers, and every call here
    /// shares the one client.
    /// </summary>
    private readonly HttpClient httpClient;

    /// <summary>
    /// Stored as given and never disposed by this class.
    /// </summary>
    public NotificationAPIClient(HttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    /// <summary>
    /// Same request as the overload below; an exception from it surfaces when the returned task is
    /// awaited, since that overload is async.
    /// </summary>
    public System.Threading.Tasks.Task Email_PostAsync(SendEmailRequest sendEmailRequest) => Email_PostAsync(sendEmailRequest, CancellationToken.None);

    /// <summary>POST api/Email with the request as JSON.</summary>
    public async System.Threading.Tasks.Task Email_PostAsync(SendEmailRequest sendEmailRequest, CancellationToken cancellationToken)
    {
        // PostAsJsonAsync serializes with the System.Text.Json web defaults, so property names go
        // out in camel case, such as "emailTemplate", and a null property is written as null, not
        // left out. The relative path joins BaseAddress: a base path of /notify/ gives
        // /notify/api/Email, while /notify without the final slash gives /api/Email.
        using var response = await httpClient.PostAsJsonAsync("api/Email", sendEmailRequest, cancellationToken);
        // The using declaration disposes the response even when this throws, and the response body
        // is never read.
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Same form post as the overload below, without a cancellation token.
    /// </summary>
    public System.Threading.Tasks.Task Email_SendEmailWithAttachmentAsync(string requestParameterKeyValuePair, string emailTemplate, string sender, string subject, string receipient, System.Collections.Generic.IDictionary<string, string> requestParameterDictionary, FileParameter attachment) =>
        Email_SendEmailWithAttachmentAsync(requestParameterKeyValuePair, emailTemplate, sender, subject, receipient, requestParameterDictionary, attachment, CancellationToken.None);

    /// <summary>
    /// POST api/Email/Attachment as a multipart form: each request field by its name, the
    /// dictionary as JSON, and the file (when given) as "attachment".
    /// </summary>
    public async System.Threading.Tasks.Task Email_SendEmailWithAttachmentAsync(string requestParameterKeyValuePair, string emailTemplate, string sender, string subject, string receipient, System.Collections.Generic.IDictionary<string, string> requestParameterDictionary, FileParameter attachment, CancellationToken cancellationToken)
    {
        // The form, together with every part added to it, is disposed when the method ends, after
        // the post has completed or failed.
        using var content = new MultipartFormDataContent();
        // Adds one text part per non-null value; StringContent sends it as UTF-8 text/plain under
        // the given field name.
        void Add(string name, string value)
        {
            // A null value leaves the field out entirely, while an empty string is still sent. For
            // example, Sender null and Subject "" give a form with a Subject part and no Sender
            // part.
            if (value != null) content.Add(new StringContent(value), name);
        }

        // Field names are written with capitals as they stand, unlike the camel-case names of the
        // JSON call above.
        Add("RequestParameterKeyValuePair", requestParameterKeyValuePair);
        Add("EmailTemplate", emailTemplate);
        Add("Sender", sender);
        Add("Subject", subject);
        Add("Receipient", receipient);
        // The dictionary goes as one JSON text part with default serializer options, keys kept as
        // they are: { "Well": "A" } is sent as {"Well":"A"}. A null dictionary sends no part, and
        // an empty one sends {}.
        Add("RequestParameterDictionary", requestParameterDictionary == null ? null : System.Text.Json.JsonSerializer.Serialize(requestParameterDictionary));
        // Without an attachment the form holds only the non-null text parts, and it is still
        // posted even if all inputs are null and it is empty.
        if (attachment != null)
        {
            // The stream is read from its current position when the request is sent. Disposing the
            // form at the end also disposes this content and with it the caller's stream, so the
            // caller must not reuse that stream.
            var file = new StreamContent(attachment.Data);
            // Marks the file as plain bytes whatever its real type.
            file.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            // Sent with name "attachment" and a file name in its content disposition; a null file
            // name falls back to "attachment".
            content.Add(file, "attachment", attachment.FileName ?? "attachment");
        }

        // PostAsync sends the form with its multipart boundary in the content type. Cancelling the
        // token ends the whole exchange with an OperationCanceledException.
        using var response = await httpClient.PostAsync("api/Email/Attachment", content, cancellationToken);
        // As with the JSON call, any non-2xx status throws and the response is disposed on the way
        // out.
        response.EnsureSuccessStatusCode();
    }

    /// <summary>
    /// Not async, so the NotSupportedException is thrown by the call itself, before any task
    /// exists, and not when a task is awaited.
    /// </summary>
    public System.Threading.Tasks.Task Message_GetAsync() => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_GetAsync(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// The entity argument is not read; a null entity gets the same NotSupportedException.
    /// </summary>
    public System.Threading.Tasks.Task Message_PostAsync(Message entity) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_PostAsync(Message entity, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_DeleteAsync(System.Nullable<System.Guid> key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_DeleteAsync(System.Nullable<System.Guid> key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// The prefer string is not read either, so any value, null included, ends in the same
    /// exception.
    /// </summary>
    public System.Threading.Tasks.Task Message_PutAsync(System.Nullable<System.Guid> key, string prefer, Message update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_PutAsync(System.Nullable<System.Guid> key, string prefer, Message update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_PatchAsync(System.Nullable<System.Guid> key, string prefer, DeltaOfMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_PatchAsync(System.Nullable<System.Guid> key, string prefer, DeltaOfMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// The numbered variants fail the same way, whatever key, prefer value or entity is passed, and
    /// none of them reaches the HttpClient.
    /// </summary>
    public System.Threading.Tasks.Task Message_Get2Async() => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get2Async(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Post2Async(Message entity) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Post2Async(Message entity, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get3Async() => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get3Async(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get4Async(System.Nullable<System.Guid> key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get4Async(System.Nullable<System.Guid> key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// Overloads taking a plain Guid behave like those taking Guid?; the kind of key changes
    /// nothing.
    /// </summary>
    public System.Threading.Tasks.Task Message_Get5Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get5Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Delete2Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Delete2Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Put2Async(System.Guid key, string prefer, Message update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Put2Async(System.Guid key, string prefer, Message update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Patch2Async(System.Guid key, string prefer, DeltaOfMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Patch2Async(System.Guid key, string prefer, DeltaOfMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get6Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Get6Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Delete3Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Delete3Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Put3Async(System.Guid key, string prefer, Message update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Put3Async(System.Guid key, string prefer, Message update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Patch3Async(System.Guid key, string prefer, DeltaOfMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task Message_Patch3Async(System.Guid key, string prefer, DeltaOfMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// The PersonalMessage members mirror the Message ones one for one and throw in the same way.
    /// </summary>
    public System.Threading.Tasks.Task PersonalMessage_GetAsync() => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_GetAsync(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PostAsync(PersonalMessage entity) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PostAsync(PersonalMessage entity, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_DeleteAsync(System.Nullable<System.Guid> key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_DeleteAsync(System.Nullable<System.Guid> key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PutAsync(System.Nullable<System.Guid> key, string prefer, PersonalMessage update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PutAsync(System.Nullable<System.Guid> key, string prefer, PersonalMessage update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PatchAsync(System.Nullable<System.Guid> key, string prefer, DeltaOfPersonalMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_PatchAsync(System.Nullable<System.Guid> key, string prefer, DeltaOfPersonalMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get2Async() => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get2Async(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Post2Async(PersonalMessage entity) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Post2Async(PersonalMessage entity, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get3Async() => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get3Async(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get4Async(System.Nullable<System.Guid> key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get4Async(System.Nullable<System.Guid> key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get5Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get5Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Delete2Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Delete2Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Put2Async(System.Guid key, string prefer, PersonalMessage update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Put2Async(System.Guid key, string prefer, PersonalMessage update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Patch2Async(System.Guid key, string prefer, DeltaOfPersonalMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Patch2Async(System.Guid key, string prefer, DeltaOfPersonalMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get6Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Get6Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Delete3Async(System.Guid key) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Delete3Async(System.Guid key, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Put3Async(System.Guid key, string prefer, PersonalMessage update) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Put3Async(System.Guid key, string prefer, PersonalMessage update, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Patch3Async(System.Guid key, string prefer, DeltaOfPersonalMessage delta) => throw new NotSupportedException();
    public System.Threading.Tasks.Task PersonalMessage_Patch3Async(System.Guid key, string prefer, DeltaOfPersonalMessage delta, System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
    /// <summary>
    /// Like the members above, both overloads throw without using the token, so a cancelled token
    /// makes no difference.
    /// </summary>
    public System.Threading.Tasks.Task Debug_SendMessageAsync() => throw new NotSupportedException();
    public System.Threading.Tasks.Task Debug_SendMessageAsync(System.Threading.CancellationToken cancellationToken) => throw new NotSupportedException();
}
