using FensaNor.CentralizedDatabaseSystem.Domain.DataSources;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Notifications;

/// <summary>
/// The client's one way to tell the user what happened: each call shows a Radzen notification
/// (hosted by RadzenComponents in MainLayout). Exceptions are also kept in the global data source.
/// </summary>
public class BrinotroNotificationService(Radzen.NotificationService notificationService, IGlobalDataSource globalDataSource)
{
    public void NotifySuccess(string message, string summary = "Success") => Notify(NotificationSeverity.Success, summary, message);

    public void NotifyInfo(string message, string summary = "Info") => Notify(NotificationSeverity.Info, summary, message);

    public void NotifyWarning(string message, string summary = "Warning") => Notify(NotificationSeverity.Warning, summary, message);

    public void NotifyError(string message, string summary = "Error") => Notify(NotificationSeverity.Error, summary, message);

    public void NotifyException(Exception exception)
    {
        globalDataSource.Exceptions.Add(exception);
        NotifyError(exception.Message);
    }

    public void NotifyItemCreated() => NotifySuccess("Item created.");

    public void NotifyItemUpdated() => NotifySuccess("Item updated.");

    public void NotifyItemDeleted() => NotifySuccess("Item deleted.");

    private void Notify(NotificationSeverity severity, string summary, string message)
        => notificationService.Notify(new NotificationMessage { Severity = severity, Summary = summary, Detail = message, Duration = 4000 });
}
