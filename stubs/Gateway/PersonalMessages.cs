// Stand-in for the backend's personal messages: a Message posted to the Notification OData service becomes one unread PersonalMessage per named user, and is pushed on the personal message hub.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.SignalR;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace Gateway;

/// <summary>The hub the program's PersonalMessageNotificationService subscribes to, at /hubs/personalmessage.</summary>
public sealed class PersonalMessageHub : Hub;

public static class PersonalMessages
{
    public static void AddPersonalMessages(this IServiceCollection services)
        => services.Configure<MvcOptions>(mvc => mvc.Filters.Add<MessageFanOut>());

    /// <summary>After a Message is stored, files it for each of its users and pushes it (the one signed-in
    /// user of this stand-in listens on the hub for all).</summary>
    sealed class MessageFanOut(ODataStore store, IHubContext<PersonalMessageHub> hub) : IAsyncActionFilter
    {
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            var executed = await next();
            if (context.HttpContext.Request.Method != "POST" || executed.Exception != null
                || !context.ActionArguments.TryGetValue("entity", out var entity) || entity is not Message message)
                return;
            foreach (var user in message.Users)
            {
                store.Add("Notification", new PersonalMessage { Message = message, CreatedDateTime = DateTimeOffset.UtcNow });
            }
            await hub.Clients.All.SendAsync("PersonalMessages", message);
        }
    }
}
