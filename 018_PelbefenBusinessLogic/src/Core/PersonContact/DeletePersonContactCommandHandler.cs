/*
 * Removes a person's link to a contact but keeps the relation row when it is also tied to an
 * organization. The relation is looked up by person and contact, and then either its PersonId is
 * cleared and saved or the row is deleted. After a commit that writes rows, the person's Jira user
 * id may be cleared, and the relation id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonContact.Commands;

namespace Pelbefen.BusinessLogic.Core.PersonContact
{
    internal class DeletePersonContactCommandHandler(DAOContext context, IMapper mapper)
        : DeleteCommandHandler<DeletePersonContactCommand, ContactRelation>(context, mapper)
    {
        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }
        public override async Task<ICommandResult> Handle(DeletePersonContactCommand request, CancellationToken cancellationToken)
        {
            var relation = _context.ContactRelationRepository.GetPersonContact(request.PersonId, request.ContactId, new DataQuery()).Result.Data.FirstOrDefault();

            // An organization-linked relation is only detached from the person, so the
            // organization keeps the contact.
            if (relation!.OrganizationId != null)
            {
                relation.PersonId = null;
                await GetCRUDDAORepository().EditAsync(relation);
            }
            else
            {
                await GetCRUDDAORepository().RemoveAsync(relation.Id);
            }

            if (await _context.CommitAsync() > 0)
            {
                // Because PersonId was nulled on the organization branch, this Jira update is
                // reached only after a deletion, and only for a person the repository reports as a
                // Jira person.
                if (relation.PersonId != null && await _context.PersonDAORepository.IsJiraPerson(relation.PersonId.Value))
                    await _context.PersonDAORepository.EditJiraUserId(relation.PersonId.Value, null);
            }
            return new CommandResult(relation.Id);
        }
    }
}
