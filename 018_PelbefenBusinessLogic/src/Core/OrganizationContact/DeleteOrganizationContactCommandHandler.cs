/*
 * Removes an organization's link to a contact. The relation is fetched by organization and
 * contact. If it also points at a person, it is kept and only its OrganizationId is cleared, so
 * the person link survives. Otherwise the whole relation row is removed. The result carries the
 * relation id.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContact
{
    internal class DeleteOrganizationContactCommandHandler : DeleteCommandHandler<DeleteOrganizationContactCommand, ContactRelation>
    {
        public DeleteOrganizationContactCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteOrganizationContactCommand request, CancellationToken cancellationToken)
        {

            var contactRelation = (await _context.ContactRelationRepository.GetOrganizationContact(request.OrganizationId, request.ContactId, new DataQuery())).Data.FirstOrDefault();

            // A relation that still has a PersonId is detached from the organization instead of
            // deleted. For example, a row that holds both a PersonId and this OrganizationId ends
            // up with only the PersonId.
            if (contactRelation.PersonId.HasValue)
            {
                contactRelation.OrganizationId = null;
                await GetCRUDDAORepository().EditAsync(contactRelation);
            }
            else
            {
                // Removal is by relation id. The entity itself is not passed.
                await GetCRUDDAORepository().RemoveAsync(contactRelation.Id);
            }
            await _context.CommitAsync();

            // The relation id is returned, even when the row was deleted.
            return new CommandResult(contactRelation.Id);
        }
    }
}
