/*
 * Answers a personal message query using the generic service bound to the notification unit of
 * work. It applies an optional status filter, loads each message's related Message, sorts newest
 * first by creation time, then pages with Skip and Take.
 */
using Brinotro.Core.Domain.Services;
using FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Queries;
using MediatR;
using NotificationODataService.Brinotro.Service.Notification.Domain.PersonalMessages;
using Brinotro.Core.Domain.Extensions;

namespace FensaNor.CentralizedDatabaseSystem.Domain.Notifications.Handlers
{
    public class PersonalMessageQueryHandler : IRequestHandler<PersonalMessageQuery, ICollection<PersonalMessage>>
    {
        private readonly IGenericService<PersonalMessage> personalMessageService;

        public PersonalMessageQueryHandler(IUnitGenericService<PersonalMessage, INotificationUnitOfWork> genericService)
        {
            personalMessageService = genericService;
        }

        public Task<ICollection<PersonalMessage>> Handle(PersonalMessageQuery request, CancellationToken cancellationToken)
        {
            var query = personalMessageService.Get();

            // A null status adds no filter, so every status is returned.
            if (request.PersonalMessageStatus != null)
                query = query.Where(x => x.Status == request.PersonalMessageStatus);

            // Sorting comes before Skip and Take, so each page is a slice of the newest-first
            // order. With the query's defaults (Skip 0, Take 100), a caller gets the 100 newest
            // messages.
            return query.Include(x => x.Message)
                        .OrderByDescending(x => x.CreatedDateTime)
                        .Skip(request.Skip)
                        .Take(request.Take)
                        .ToCollectionAsync();
        }
    }
}
