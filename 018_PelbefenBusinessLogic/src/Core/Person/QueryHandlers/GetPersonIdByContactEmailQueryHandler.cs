/*
 * Finds persons from an email address in two steps. ContactRepository maps the email to contact
 * ids, then PersonDAORepository lists the person ids linked to one contact. The result status is
 * OK whether or not anything matched.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonIdByContactEmailQueryHandler : IRequestHandler<GetPersonIdByContactEmailQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetPersonIdByContactEmailQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetPersonIdByContactEmailQuery request, CancellationToken cancellationToken)
        {
            // Get contact ids for the email
            var contactIds = await context.ContactRepository.GetContactIdsByEmail(request.email);
            
            // Only contactIds[0] is followed, so if an email belongs to two contacts, persons
            // linked only to the second are not returned. An unknown email returns an empty Guid
            // list rather than null.
            if (contactIds.Count > 0)
            {
                // Get all persons associated with the first contact
                var personIds = await context.PersonDAORepository.GetAllPersonIdsByContact(contactIds[0]);
                
                // Data carries the repository's person ids unchanged, so a contact shared by
                // several persons yields all of them.
                return new CommandResult
                {
                    Data = personIds,
                    CommandStatus = ResultStatus.OK
                };
            }
            
            // No contact found with this email
            return new CommandResult
            {
                Data = new List<Guid>(),
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
