/*
 * Checks personal messages against the gateway's Notification store. The first test inserts a
 * message for the signed-in user and renders the list, then pushes a second message. It expects
 * the list's count to grow without a reload, and clicking the new item marks it read in the store
 * and brings the count back down. The second test sends the mark-as-read command for a message
 * that is already read. It checks that the stored read time is kept.
 */
using System.Collections.ObjectModel;
using Brinotro.Core.Domain.Services;
using Bunit;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Commands;
using FensaNor.CentralizedDatabaseSystem.Shared.Notifications;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Tests;

[Collection(nameof(GatewayCollection))]
public class PersonalMessageTests(GatewayFixture gateway) : ProgramContext(gateway)
{
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task PushedMessageIsListedAndMarkedAsRead()
    {
        // Messages are written through the notification unit service; the stored PersonalMessage
        // records read below are expected to result from that write.
        var messages = Services.GetRequiredService<IUnitGenericService<Message, INotificationUnitOfWork>>();
        await messages.InsertAsync(new Message { Subject = "Earlier", Content = "Held before the list opens", Users = new Collection<string> { "standin.user@example.com" } });
        var view = Render<PersonalMessageListView>();
        var list = view.FindComponent<PersonalMessageList>();
        // The list subscribes before its first load, so once it counts the unread messages held it hears new ones.
        var unread = Gateway.Store.All<PersonalMessage>("Notification").Count(x => x.Status == PersonalMessageStatus.Unread);
        // The expected count comes from the store itself, so unread messages left by other tests
        // on the shared store do not break it.
        view.WaitForAssertion(() => Assert.Equal(unread, list.Instance.Count), Wait);
        // A GUID subject lets the new message be picked out among all stored messages.
        var subject = "MOC-" + Guid.NewGuid();

        await messages.InsertAsync(
            new Message { Subject = subject, Content = "Your management of change has been rejected!", Users = new Collection<string> { "standin.user@example.com" } });

        // The count rises with no reload, so the new message must have reached the list through
        // its subscription.
        view.WaitForAssertion(() => Assert.Equal(unread + 1, list.Instance.Count), Wait);
        view.FindAll("li.personal-message").Single(item => item.TextContent.Contains(subject)).Click();
        view.WaitForAssertion(() => Assert.Equal(PersonalMessageStatus.Read,
            Gateway.Store.All<PersonalMessage>("Notification").Single(x => x.Message?.Subject == subject).Status), Wait);
        Assert.Equal(unread, list.Instance.Count);
    }

    [Fact]
    public async Task MessageAlreadyReadKeepsItsFirstReadTime()
    {
        var firstRead = new DateTimeOffset(2026, 1, 2, 3, 4, 5, TimeSpan.Zero);
        // The message is seeded as already read, with a fixed read time.
        var personalMessage = new PersonalMessage { Status = PersonalMessageStatus.Read, ReadDateTime = firstRead };
        Gateway.Store.Add("Notification", personalMessage);

        await Services.GetRequiredService<IScopedMediator>().SendAsync(new PersonalMessageMarkAsReadCommand { PersonalMessage = personalMessage });

        // The command must leave the first read time as it was rather than overwrite it.
        Assert.Equal(firstRead, Gateway.Store.All<PersonalMessage>("Notification").Single(x => x.Id == personalMessage.Id).ReadDateTime);
    }
}
