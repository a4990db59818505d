/*
 * Paging and status options for reading personal messages. A null status means any status, Skip
 * starts at 0 and Take defaults to 100.
 */
using MediatR;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;
namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Queries
{
    public class PersonalMessageQuery : IRequest<ICollection<PersonalMessage>>
    {
        public PersonalMessageStatus? PersonalMessageStatus { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; } = 100;
    }
}
