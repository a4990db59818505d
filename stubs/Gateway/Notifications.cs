// Stand-in for the notification API's e-mail: sends nothing, keeps each mail it is given so that it can be read back at /notificationapi/api/Email.
using System.Text.Json;
using FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;

namespace Gateway;

/// <summary>A mail as the stand-in kept it; Attachment is the attached file's name, if any.</summary>
public sealed record SentMail(string EmailTemplate, string Sender, string Receipient, string Subject,
    string RequestParameterKeyValuePair, IDictionary<string, string> RequestParameterDictionary, string Attachment);

/// <summary>The mails sent through this gateway, oldest first.</summary>
public sealed class Mailbox
{
    readonly List<SentMail> mails = new();

    public void Add(SentMail mail)
    {
        lock (mails) mails.Add(mail);
    }

    public IReadOnlyList<SentMail> All()
    {
        lock (mails) return mails.ToList();
    }
}

public static class NotificationApiEndpoints
{
    /// <summary>Maps the calls NotificationAPIClient makes, and a read-back of the kept mails.</summary>
    public static void MapNotificationApi(this WebApplication app)
    {
        var group = app.MapGroup("/notificationapi/api/Email").RequireAuthorization();
        group.MapPost("", (SendEmailRequest request, Mailbox mailbox) =>
        {
            mailbox.Add(new SentMail(request.EmailTemplate, request.Sender, request.Receipient, request.Subject,
                request.RequestParameterKeyValuePair, request.RequestParameterDictionary, null));
            return Results.Ok();
        });
        group.MapPost("Attachment", async (HttpRequest request, Mailbox mailbox) =>
        {
            var form = await request.ReadFormAsync(request.HttpContext.RequestAborted);
            var dictionary = form["RequestParameterDictionary"].ToString();
            mailbox.Add(new SentMail(form["EmailTemplate"], form["Sender"], form["Receipient"], form["Subject"],
                form["RequestParameterKeyValuePair"],
                string.IsNullOrEmpty(dictionary) ? null : JsonSerializer.Deserialize<Dictionary<string, string>>(dictionary),
                form.Files.GetFile("attachment")?.FileName));
            return Results.Ok();
        }).DisableAntiforgery();
        group.MapGet("", (Mailbox mailbox) => mailbox.All());
    }
}
