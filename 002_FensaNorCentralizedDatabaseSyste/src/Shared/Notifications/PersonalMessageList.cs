/*
 * Keeps the current user's personal messages in memory and lists them, re-querying through the
 * mediator whenever the personal message hub pushes a notice. Initialization subscribes first,
 * starts the subscription and then loads, so a push that arrives during the first load still
 * causes a reload. Each load replaces the whole collection, re-renders and raises Reloaded so a
 * parent can read the unread Count. Clicking a message sends a mark-as-read command, and the
 * subscription is disposed with the component.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Hubs;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Commands;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Queries;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Notifications
{
    /// <summary>
    /// The signed-in user's personal messages, newest first; a click marks one as read. A message
    /// pushed on the personal message hub reloads the list.
    /// </summary>
    public class PersonalMessageList : ComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Starts empty so Count and the render work before the first load returns.
        /// </summary>
        private ICollection<PersonalMessage> personalMessages = new List<PersonalMessage>();
        /// <summary>
        /// Null until OnInitializedAsync runs; DisposeAsync checks for that.
        /// </summary>
        private IHubSubscription subscription;

        [Inject]
        private IScopedMediator Mediator { get; set; } = default!;

        [Inject]
        private IPersonalMessageNotificationService PersonalMessageNotificationService { get; set; } = default!;

        /// <summary>
        /// Raised after each load of the messages, so a parent that shows Count renders it anew.
        /// </summary>
        [Parameter] public EventCallback Reloaded { get; set; }

        /// <summary>
        /// The number of unread messages.
        /// </summary>
        public int Count => personalMessages.Count(x => x.Status == PersonalMessageStatus.Unread);

        protected override async Task OnInitializedAsync()
        {
            // Hub pushes arrive outside the renderer's context, so InvokeAsync moves the reload
            // onto it before StateHasChanged is called; the pushed payload itself is ignored.
            subscription = PersonalMessageNotificationService.Subscribe(_ => InvokeAsync(ReloadAsync));
            await subscription.StartAsync();
            await ReloadAsync();
        }

        /// <summary>
        /// Public so a parent can force a refresh; Reloaded is raised only after the new list is in
        /// place and rendered.
        /// </summary>
        public async Task ReloadAsync()
        {
            personalMessages = await Mediator.SendAsync(new PersonalMessageQuery());
            StateHasChanged();
            await Reloaded.InvokeAsync();
        }

        /// <summary>
        /// Only sends the command; the list is not reloaded here.
        /// </summary>
        private async Task MarkAsReadAsync(PersonalMessage personalMessage)
        {
            await Mediator.SendAsync(new PersonalMessageMarkAsReadCommand { PersonalMessage = personalMessage });
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "class", "flex flex-col gap-2");
            foreach (var personalMessage in personalMessages)
            {
                builder.OpenElement(2, "li");
                // Keying on Id keeps each li tied to its message when a reload reorders or
                // replaces the collection.
                builder.SetKey(personalMessage.Id);
                builder.AddAttribute(3, "class", personalMessage.Status == PersonalMessageStatus.Unread
                    ? "personal-message unread cursor-pointer rounded-xl bg-base-100 p-3 font-semibold"
                    : "personal-message cursor-pointer rounded-xl bg-base-100 p-3");
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MarkAsReadAsync(personalMessage)));
                builder.OpenElement(5, "div");
                // A message without a Message object renders an empty subject and content.
                builder.AddContent(6, personalMessage.Message?.Subject);
                builder.CloseElement();
                builder.OpenElement(7, "div");
                builder.AddAttribute(8, "class", "text-sm text-base-content/70");
                builder.AddContent(9, personalMessage.Message?.Content);
                builder.CloseElement();
                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "text-xs text-base-content/50");
                // The "g" format gives short date and time in the current culture, after
                // converting the offset to local time.
                builder.AddContent(12, personalMessage.CreatedDateTime.LocalDateTime.ToString("g"));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        public async ValueTask DisposeAsync()
        {
            if (subscription != null)
                await subscription.DisposeAsync();
        }
    }
}
