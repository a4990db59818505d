/*
 * A MediatR command with no response, carrying the personal message to mark as read.
 */
using MediatR;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Commands
{
    public class PersonalMessageMarkAsReadCommand : IRequest
    {
        public PersonalMessage PersonalMessage
        {
            get;
            set;
        }
    }
}
