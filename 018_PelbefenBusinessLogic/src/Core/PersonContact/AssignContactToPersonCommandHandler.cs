/*
 * Links an existing contact to a person and then fires the rules for a newly added person contact.
 * A duplicate person–contact pair is rejected with Conflict before anything changes. Otherwise an
 * existing relation row for the contact is pointed at the person, or a new relation is created.
 * The rules run only when the commit reports written rows, and the contact id is returned either
 * way.
 */
using Pelbefen.Utilities;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonContact.Commands;

namespace Pelbefen.BusinessLogic.Core.PersonContact
{
    using Pelbefen.Domain.Entities.Users;
    public class AssignContactToPersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        : CreateCommandHandler<AssignContactToPersonCommand, ContactRelation>(context, mapper, serviceProvider)
    {
        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignContactToPersonCommand request, CancellationToken cancellationToken)
        {
            // This check runs first, so a repeated call returns Conflict instead of creating a
            // second relation for the same pair.
            if (await _context.ContactRelationRepository.ExistsPersonContact(request.PersonId, request.ContactId))
            {
                return new CommandResult(ResultStatus.Conflict, "Contact has already been assigned to the person!");
            }

            var contactRelation = (await _context.ContactRelationRepository.GetContact(request.ContactId, new DataQuery())).Data.FirstOrDefault();

            // Reusing the contact's relation row moves it to this person, so any person it
            // referenced before loses the link.
            if (contactRelation != null)
            {
                contactRelation.PersonId = request.PersonId;
                await _context.ContactRelationRepository.EditAsync(contactRelation);
            }
            else
            {
                // A new relation gets a fresh id, the context's DralaDexId and a creation time in
                // local server time.
                var personContact = new ContactRelation()
                {
                    Id = Guid.NewGuid(),
                    ContactId = request.ContactId,
                    PersonId = request.PersonId,
                    DralaDexId = _context.DralaDexId,
                    CreatedDate = DateTime.Now
                };
                await _context.ContactRelationRepository.AddAsync(personContact);
            }
            // If the commit writes no rows, the rules are skipped, and the person handed to them
            // carries only its id.
            if (await _context.CommitAsync() > 0)
            {
                var rule = new RulesInvoker(EventType.AddedNewContactToPerson, new Person() { Id = request.PersonId }, _context, serviceProvider);
                await rule.Invoke();
            }

            return new CommandResult(request.ContactId);
        }
    }
}
