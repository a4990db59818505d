using System.Collections.Generic;
using System.IO;

namespace FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI;

/// <summary>An e-mail for the notification API: the template it is rendered from and its fields.</summary>
public class SendEmailRequest
{
    public string RequestParameterKeyValuePair { get; set; }

    public string EmailTemplate { get; set; }

    public string Sender { get; set; }

    public string Subject { get; set; }

    public string Receipient { get; set; }

    public IDictionary<string, string> RequestParameterDictionary { get; set; }
}

/// <summary>A file posted as the multipart field "attachment".</summary>
public class FileParameter(Stream data, string fileName = null) : WorkspaceAPI.FileParameter(data, fileName);

public class Message;

public class DeltaOfMessage;

public class PersonalMessage;

public class DeltaOfPersonalMessage;
