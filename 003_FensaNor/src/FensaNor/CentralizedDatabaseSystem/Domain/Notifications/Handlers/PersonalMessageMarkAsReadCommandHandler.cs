/*
 * Handles the mark-as-read command by passing the message to the personal message service when
 * there is work to do.
 */
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Commands;
using MediatR;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Handlers
{
    public class PersonalMessageMarkAsReadCommandHandler : IRequestHandler<PersonalMessageMarkAsReadCommand>
    {
        private readonly IPersonalMessageService personalMessageService;

        public PersonalMessageMarkAsReadCommandHandler(IPersonalMessageService personalMessageService)
        {
            this.personalMessageService = personalMessageService;
        }

        public Task Handle(PersonalMessageMarkAsReadCommand request, CancellationToken cancellationToken)
        {
            // A null message, or one already Read, completes at once. Repeated commands therefore
            // never call the service a second time.
            if (request.PersonalMessage is null || request.PersonalMessage.Status == PersonalMessageStatus.Read)
                return Task.CompletedTask;

            return personalMessageService.MarkAsReadAsync(request.PersonalMessage);
        }
    }
}
