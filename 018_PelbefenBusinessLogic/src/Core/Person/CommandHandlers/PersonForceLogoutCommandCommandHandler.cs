/*
 * Notifies the item change hub service of a session change for every person id in the request, one
 * awaited call at a time, and then reports true.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Core.Person.Commands;

namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    public class PersonForceLogoutCommandCommandHandler : IRequestHandler<PersonForceLogoutCommand,bool>
    {

        private readonly IItemChangeHubService itemChangeHubService;
    
        public PersonForceLogoutCommandCommandHandler(IItemChangeHubService itemChangeHubService)
        {
            this.itemChangeHubService = itemChangeHubService;
        }

        public async Task<bool> Handle(PersonForceLogoutCommand request, CancellationToken cancellationToken)
        {

            // The calls run in sequence. An empty list makes no calls and still returns true. A
            // call that throws ends the loop before the remaining ids.
            foreach (var personId in request.PersonIds)
            {
                await this.itemChangeHubService.UserSessionChanged(personId);
            }

            return true;
        }
    }
}
